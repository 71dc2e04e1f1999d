/*
 * What's New popup with an optional coin reward. AfterLoad compares the saved lastVersion and
 * lastWorld with the running app and picks one of three states: nothing to show, the configured
 * item list, or a single message for a newly visible world. ShowPopUp builds the buttons and
 * entries for that state. Both buttons mark the popup consumed and record the version and the
 * world count, then start the daily reward flow.
 */
using UnityEngine;

public class WhatsNewPopUp : CommonPopUp<WhatsNewPopUp>
{
    public WhatsNewPopUpItem itemPrefab;
    public GameObject getButton;
    public UnityEngine.UI.Text coinsText;
    public GameObject exitButton;
    public GameObject itemsPod;

    /// <summary>
    /// isConsumed suppresses the popup, isUpgrade allows the coin reward, and isNewWorld picks the
    /// single world message over the item list.
    /// </summary>
    private bool isConsumed;
    private bool isUpgrade;
    private bool isNewWorld;

    [HideInInspector]
    public string lastVersion;
    [HideInInspector]
    public int lastWorld;

    void Awake()
    {
        isConsumed = false;
        isUpgrade = false;
        lastVersion = string.Empty;
        lastWorld = -1;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ExitButton();
        }
    }

    public void AfterLoad()
    {
        // Nothing has been recorded yet, so the plain item list is shown without a reward.
        if (string.Equals(string.Empty, lastVersion))
        {
            isConsumed = false;
            isUpgrade = false;
            isNewWorld = false;
        }
        else if (string.Equals(Application.version, lastVersion))
        {
            System.Version currentVersion = new System.Version(Application.version);
            System.Version upgradedVersion = new System.Version("1.0.4");
            int textId = ELSingleton<ApplicationLiveXmlSettings>.Instance.levelConfigs[ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.GetVisibleWorldsCount() - 1].whatsNewTextIndex;
            // With the same version, the world message shows only from a fixed minimum app
            // version, when the last visible world's config has a text id above 0, and when more
            // worlds are visible than at the last dismissal, e.g. lastWorld 3 with 4 visible
            // worlds.
            if (currentVersion >= upgradedVersion && textId > 0 && lastWorld < ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.GetVisibleWorldsCount())
            {
                isConsumed = false;
                isUpgrade = true;
                isNewWorld = true;
            }
            else
            {
                isConsumed = true;
                isUpgrade = false;
                isNewWorld = false;
            }
        }
        else
        {
            // A different version gives the item list with the general reward.
            isConsumed = false;
            isUpgrade = true;
            isNewWorld = false;
        }
    }

    public bool ShowPopUp()
    {
        if (!isConsumed)
        {
            base.ShowPopUp();

            // Indexing by the visible world count minus one reads the last visible world's config,
            // so at least one world must be visible.
            int getButtonCoins = ELSingleton<ApplicationLiveXmlSettings>.Instance.levelConfigs[ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.GetVisibleWorldsCount() - 1].whatsNewCoins;
            // The get button appears only when a reward applies and is above 0: the general amount
            // for an upgrade, the world amount for a new world. Otherwise only the exit button is
            // offered.
            if (isUpgrade && ((!isNewWorld && ELSingleton<ApplicationLiveXmlSettings>.Instance.whatsNewConfig.coins > 0) || (isNewWorld && getButtonCoins > 0)))
            {
                getButton.SetActive(true);
                exitButton.SetActive(false);
                coinsText.text = (!isNewWorld) ? ELSingleton<ApplicationLiveXmlSettings>.Instance.whatsNewConfig.coins.ToString() : getButtonCoins.ToString();
            }
            else
            {
                getButton.SetActive(false);
                exitButton.SetActive(true);
            }

            WhatsNewPopUpItem[] items = itemsPod.GetComponentsInChildren<WhatsNewPopUpItem>();
            for (int i = 0; i < items.Length; i++)
            {
                // Old entries are removed before new ones are made; Destroy takes effect at the
                // end of the frame.
                Destroy(items[i].gameObject);
            }

            if (isNewWorld)
            {
                int textId = ELSingleton<ApplicationLiveXmlSettings>.Instance.levelConfigs[ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.GetVisibleWorldsCount() - 1].whatsNewTextIndex;
                Vector3 position = new Vector3(itemsPod.transform.position.x,
                                               itemsPod.transform.position.y - 0.65f,
                                               itemsPod.transform.position.z);
                WhatsNewPopUpItem whatsNewPopUpItem = Instantiate(itemPrefab, position, itemsPod.transform.rotation, itemsPod.transform);
                whatsNewPopUpItem.text.GetComponent<UnityEngine.UI.Text>().text = ELSingleton<LanguageSettings>.Instance.getString(textId);
            }
            else
            {
                for (int i = 0; i < ELSingleton<ApplicationLiveXmlSettings>.Instance.whatsNewConfig.items.Count; i++)
                {
                    // Entries step down 0.65 units each, e.g. three items sit at y, y - 0.65 and y
                    // - 1.3; the single world message sits one step down.
                    Vector3 position = new Vector3(itemsPod.transform.position.x,
                                                   itemsPod.transform.position.y - 0.65f * i,
                                                   itemsPod.transform.position.z);
                    WhatsNewPopUpItem whatsNewPopUpItem = Instantiate(itemPrefab, position, itemsPod.transform.rotation, itemsPod.transform);
                    whatsNewPopUpItem.text.GetComponent<UnityEngine.UI.Text>().text = ELSingleton<LanguageSettings>.Instance.getString(ELSingleton<ApplicationLiveXmlSettings>.Instance.whatsNewConfig.items[i].textId);
                }
            }

            return true;
        }

        return false;
    }

    public void GetButton()
    {
        HidePopUp();
        isConsumed = true;
        lastVersion = Application.version;
        // Recording the visible world count makes the next AfterLoad with the same version treat
        // the popup as consumed until another world appears.
        lastWorld = ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.GetVisibleWorldsCount();
        ELSingleton<ApplicationController>.Instance.DailyRewardPopUpAction();

        int getButtonCoins = ELSingleton<ApplicationLiveXmlSettings>.Instance.levelConfigs[ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.GetVisibleWorldsCount() - 1].whatsNewCoins;
        // The coins granted and the coins animated from just right of the get button use the same
        // amount, chosen by isNewWorld.
        ELSingleton<ApplicationSettings>.Instance.AddCoins((!isNewWorld) ? ELSingleton<ApplicationLiveXmlSettings>.Instance.whatsNewConfig.coins : getButtonCoins);
        ELSingleton<MainMenuController>.Instance.ReleaseCoin(getButton.transform.position + new Vector3(0.6f, 0, 0), (!isNewWorld) ? ELSingleton<ApplicationLiveXmlSettings>.Instance.whatsNewConfig.coins : getButtonCoins, getButton.transform.localScale);
    }

    public void ExitButton()
    {
        HidePopUp();
        isConsumed = true;
        lastVersion = Application.version;
        lastWorld = ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.GetVisibleWorldsCount();
        ELSingleton<ApplicationController>.Instance.DailyRewardPopUpAction();

        ELSingleton<ApplicationSettings>.Instance.Save();
    }
}
