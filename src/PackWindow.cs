/*
 * Builds and shows the list of level packs for the world currently selected in the shared
 * LevelSet. PrepareWindow rebuilds the rows and decides which row pulses and which plays a
 * checkmark animation. ShowWindow does not call it, so callers run PrepareWindow first and
 * ShowWindow second, which staggers the animations. Tapping a pack stores its index as the world's
 * currentLevelPack and asks the controller for the level menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackWindow : ELWindow<PackWindow>
{
    public PackItem levelListPrefab;
    public CommonButton backButton;
    public CommonButton ranchButton;
    public Progress progress;

    void Start()
    {
        base.Start();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape counts as Back only while the back button is visible.
            if(backButton.gameObject.activeInHierarchy)
                BackButton();
        }
    }

    public void ShowWindow()
    {
        base.ShowWindow();

        transform.Find("Center").GetComponent<Animator>().SetTrigger("Show");

        Component[] buttons = gameObject.GetComponentsInChildren<CommonButton>();
        float time = 0.4f;
        foreach (CommonButton button in buttons)
        {
            if (button.gameObject.activeInHierarchy)
            {
                button.Show(time);
                // Only buttons with a show animation push back later delays.
                if (button.haveShowAnimation) time += 0.1f;
            }
        }

        buttons = gameObject.GetComponentsInChildren<Progress>();
        foreach (Progress prog in buttons)
        {
            if (prog.gameObject.activeInHierarchy)
            {
                prog.Show(time);
                time += 0.1f;
            }
        }

        Component[] packs = gameObject.GetComponentsInChildren<PackItem>();
        // checkTime lies 0.5 seconds past the last row's delay: time 0.7 with five rows gives 1.7.
        // PackItem only checks that it is positive before allowing the checkmark animation.
        float checkTime = time + packs.Length * 0.1f + 0.5f;

        foreach (PackItem item in packs)
        {
            if (item.gameObject.activeInHierarchy)
            {
                item.Show(time, checkTime);
                time += 0.1f;
            }
        }
    }

    public void PrepareWindow(bool checkmarkAnimation)
    {
        LevelSet mainSet = ELSingleton<ApplicationLevelsSettings>.Instance.levelSet;
        int world = mainSet.currentWorld;
        int packCount = mainSet.worlds[world].levelPacks.Count;

        int worldLevels = ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.GetLevelsCount(false);
        int completeLevels = ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.GetLevelsCount(true);
        progress.SetValue(null, string.Format("{0}/{1}", completeLevels, worldLevels), 1.0f*completeLevels/worldLevels);

        GameObject content = transform.Find("Center/WindowInside/Viewport/Content").gameObject;
        ScrollRect scrollRect = transform.Find("Center/WindowInside").GetComponent<ScrollRect>();
        if (scrollRect)
        {
            scrollRect.verticalNormalizedPosition = 1;
        }

        if (content)
        {
            //old packs destroy
            foreach (Transform child in content.transform)
            {
                // Deactivating first keeps the old row out of this frame's searches, because
                // Destroy is deferred to the end of the frame.
                child.gameObject.SetActive(false);
                Destroy(child.gameObject);
            }

            //Adaptive resize
            float contentHeight = packCount * PackItem.PACK_ITEM_HEIGHT + 10;
            RectTransform rectTransformList = content.GetComponent<RectTransform>();
            // The height is packCount rows of 102 plus a 10-unit top margin, so three packs give
            // 316.
            rectTransformList.sizeDelta = new Vector2(rectTransformList.sizeDelta.x, contentHeight);

            // The ScrollRect's rect, the grandparent of Content, gives the width used to centre
            // rows.
            RectTransform rectTransformWindow = content.transform.parent.transform.parent.GetComponent<RectTransform>();

            //new packs
            bool pulseSent=false;
            for (int i = 0; i < packCount; i++)
            {
                bool packOpened = mainSet.worlds[world].isPackUnlocked(i);
                PackItem packItem = Instantiate(levelListPrefab, content.transform);
                packItem.packIndex = i;
                packItem.locked = !packOpened;
                // Only the first unfinished pack pulses; pulseSent stays true after that.
                packItem.pulse = !pulseSent && !mainSet.worlds[world].levelPacks[i].completed;
                pulseSent |= packItem.pulse;
                // Row i is centred at -(i*102 + 51 + 10), so pack 0 sits at -61 and pack 1 at
                // -163.
                packItem.transform.localPosition = new Vector2(rectTransformWindow.sizeDelta.x / 2, -i * PackItem.PACK_ITEM_HEIGHT - (PackItem.PACK_ITEM_HEIGHT / 2) - 10);
                // The checkmark animation goes to the pack just before the current one:
                // currentLevelPack 3 animates pack 2, and with currentLevelPack 0 no row matches.
                packItem.checkAnimation = checkmarkAnimation && (i == (mainSet.worlds[world].currentLevelPack - 1));
                // Locked packs get no listener unless progress tracking is off. The lambda reads
                // the captured row's own packIndex.
                if(packOpened || !ELSingleton<ApplicationSettings>.Instance.deploymentSettings.trackLevelProgress)
                    packItem.GetComponent<CommonButton>().OnClick.AddListener(() => { PlayButton(packItem.packIndex); });
            }
        }

        Text world_name = transform.Find("Center/TitleText").GetComponent<Text>();
        world_name.text = mainSet.worlds[world].name;

        CommonCheckbox worldCompleted = transform.Find("Center/Completed").GetComponent<CommonCheckbox>();
        worldCompleted.checkMark =  mainSet.worlds[world].completed;

        Image worldIcon = transform.Find("Center/WorldIcon").GetComponent<Image>();
        // The icon index wraps by modulo, so world 5 with four icons uses icon 1.
        worldIcon.sprite = ELSingleton<ApplicationLevelsSettings>.Instance.worldIcons[world % ELSingleton<ApplicationLevelsSettings>.Instance.worldIcons.Length];

    }

    public void PlayButton(int packIndex)
    {
        LevelSet mainSet = ELSingleton<ApplicationLevelsSettings>.Instance.levelSet;
        int world = mainSet.currentWorld;
        // The level menu learns the choice only through currentLevelPack on the shared set.
        mainSet.worlds[world].currentLevelPack = packIndex;
        ELSingleton<ApplicationController>.Instance.ShowLevelMenuAfterPackMenu();
    }

    public void BackButton()
    {
        ELSingleton<ApplicationController>.Instance.ShowWorldMenuAfterPackMenu();
    }

    public void RanchButton()
    {
        ELSingleton<ApplicationController>.Instance.ShowRanchAfterWorldPackLevelMenu();
    }
}
