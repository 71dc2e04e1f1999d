/*
 * Builds and shows the in-app purchase list. ShowRequest opens the store only when the purchase
 * manager is initialized; otherwise it shows IapPopUp with an error text. ShowPopUp destroys the
 * previous rows, creates one IapItem row per eligible configured product, then staggers their
 * entry animations. A row's purchase button passes its product index to BuyButton, which starts
 * the purchase and closes the store.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class GeneralStorePopUp : CommonPopUp<GeneralStorePopUp> {
    public enum GeneralStoreOrigin { 
        Game,
        Menu
    };

    public IapItem iapItemPrefab;

    public GameObject restore;

    private void Update() {
        // Detect for Android back button
        if(Input.GetKeyDown(KeyCode.Escape)) {
            ExitButton();
        }
    }

    public void ShowRequest(GeneralStoreOrigin aOrigin, string aLevelName) {
        if(ELSingleton<IapManager>.Instance.IsInitialized()) {
            ShowPopUp();
            // From a game, the analytics location is the level name; from the menu, it is the menu
            // label followed by the session value.
            ELSingleton<AnalyticsManager>.Instance.Event("shopTaps", new Dictionary<string, object> { { "location", aOrigin == GeneralStoreOrigin.Game ? aLevelName : "main menu " + ELSingleton<ApplicationSettings>.Instance.applicationSettings.session } });
        } else {
            ELSingleton<IapPopUp>.Instance.RestoreText = "Shop fail. Not initialized.";
            ELSingleton<IapPopUp>.Instance.ShowPopUp();
        }
    }

    public override void ShowPopUp() {
        base.ShowPopUp();
        restore.SetActive(false);

        GameObject contentView = transform.Find("Body/WindowInside/Viewport/Content").gameObject;

        ScrollRect scrollRect = transform.Find("Body/WindowInside").GetComponent<ScrollRect>();
        if(scrollRect) {
            scrollRect.verticalNormalizedPosition = 1f;
        }

        if(contentView) {
            foreach(Transform child in contentView.transform) {
                // Destroy takes effect only at the end of the frame, so old rows are deactivated
                // first to keep them out of the animation pass below, which finds only active
                // items.
                child.gameObject.SetActive(false);
                Destroy(child.gameObject);
            }

            int storeCount = ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps.Count;
            // Height and positions follow the config index, so skipped products leave empty slots.
            // Row i is centred at y = -(i + 0.5) item heights; for example, i = 2 sits at -2.5
            // heights, horizontally centred in the scroll view.
            float scrollHeight = storeCount * IapItem.IAP_ITEM_HEIGHT;
            RectTransform rectContentView = contentView.GetComponent<RectTransform>();
            rectContentView.sizeDelta = new Vector2(rectContentView.sizeDelta.x, scrollHeight);
            RectTransform rectScrollView = contentView.transform.parent.transform.parent.GetComponent<RectTransform>();

            for(int i = 0; i < storeCount; i++) {
                if(ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps[i].type == ApplicationLiveXmlSettings.IapType.RemoveAds && !ELSingleton<FyberManager>.Instance.IsAdAvailable)
                    continue;

                if(ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps[i].icon != -1) {
                    IapItem iap = Instantiate<IapItem>(iapItemPrefab, contentView.transform);
                    iap.iapIndex = i;
                    iap.transform.localPosition = new Vector2(rectScrollView.sizeDelta.x / 2, -i * IapItem.IAP_ITEM_HEIGHT - IapItem.IAP_ITEM_HEIGHT / 2f);
                    // The listener reads iapIndex at click time, so BuyButton receives this row's
                    // config index.
                    iap.transform.Find("Purchase").GetComponent<CommonButton>().OnClick.AddListener(() => BuyButton(iap.iapIndex));
                }
            }
        }

        // Rows animate in 0.1 s apart, starting 0.5 s after opening.
        float delay = 0.5f;
        IapItem[] iapItems = gameObject.GetComponentsInChildren<IapItem>();
        foreach(IapItem iapItem in iapItems) {
            if(iapItem.gameObject.activeInHierarchy) {
                iapItem.Show(delay);
                delay += 0.1f;
            }
        }
    }

    public void BuyButton(int index) {
        ELSingleton<IapManager>.Instance.BuyProductID(ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps[index].iap);
        HidePopUp();
    }

    public void ExitButton() {
        HidePopUp();
    }

    public void RestoreButton() {
        ELSingleton<IapManager>.Instance.RestorePurchases();
        HidePopUp();
    }
}
