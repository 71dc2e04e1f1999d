/*
 * Builds and shows the scrollable list of levels for the pack currently selected in the shared
 * LevelSet, and sends its buttons to the application controller. ShowWindow rebuilds the list
 * through PrepareWindow, then staggers the show animations of buttons, progress bars and level
 * items in 0.1 second steps. Tapping a level stores its index as the pack's currentLevel before
 * the game opens, so the choice travels through the LevelSet singleton rather than as an argument.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelWindow : ELWindow<LevelWindow>
{
    public LevelItem levelListPrefab;
    public CommonButton backButton;
    public CommonButton ranchButton;
    public Progress progress;

    void Start()
    {
        base.Start();
    }

    void Update()
    {
        // Escape acts as Back only while the back button is visible, so hiding that button also
        // disables the key.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (backButton.gameObject.activeInHierarchy)
                BackButton();
        }
    }

    public void ShowWindow()
    {
        // PrepareWindow must run before the loops below, because they collect the new LevelItem
        // children; the old items it destroys were deactivated first, so the activeInHierarchy
        // checks skip them.
        PrepareWindow();

        base.ShowWindow();

        transform.Find("Center").GetComponent<Animator>().SetTrigger("Show");

        Component[] buttons = gameObject.GetComponentsInChildren<CommonButton>();
        // The delay builds up across all three loops: two animated buttons, one progress bar and
        // three levels start at 0.4, 0.5, 0.6, 0.7, 0.8 and 0.9 seconds.
        float time = 0.4f;
        foreach (CommonButton button in buttons)
        {
            if (button.gameObject.activeInHierarchy)
            {
                button.Show(time);
                // A button without a show animation still gets Show but does not push back the
                // next delay.
                if (button.haveShowAnimation)
                    time += 0.1f;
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

        Component[] levels = gameObject.GetComponentsInChildren<LevelItem>();
        foreach (LevelItem item in levels)
        {
            if (item.gameObject.activeInHierarchy)
            {
                item.Show(time);
                time += 0.1f;
            }
        }
    }

    public void PrepareWindow()
    {
        int worldLevels = ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.GetLevelsCount(false);
        int completeLevels = ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.GetLevelsCount(true);
        // The bar counts completed levels against all levels in the level set, not just this pack:
        // 12 of 48 gives "12/48" and a fill ratio of 0.25.
        progress.SetValue(null, string.Format("{0}/{1}", completeLevels, worldLevels), 1.0f * completeLevels / worldLevels);

        LevelSet mainSet = ELSingleton<ApplicationLevelsSettings>.Instance.levelSet;
        int world = mainSet.currentWorld;
        int pack = mainSet.worlds[world].currentLevelPack;
        int levelCount = mainSet.worlds[world].levelPacks[pack].levels.Count;

        GameObject content = transform.Find("Center/WindowInside/Viewport/Content").gameObject;
        ScrollRect scrollRect = transform.Find("Center/WindowInside").GetComponent<ScrollRect>();
        if (scrollRect)
        {
            // A normalized position of 1 scrolls the list back to its top each time it is rebuilt.
            scrollRect.verticalNormalizedPosition = 1;
        }

        if (content)
        {
            //old levels destroy
            foreach (Transform child in content.transform)
            {
                // Destroy takes effect only at the end of the frame, so the child is deactivated
                // now to keep it out of the layout and out of ShowWindow's child searches this
                // frame. Because destruction is deferred, removing children while iterating
                // content.transform is allowed.
                child.gameObject.SetActive(false);
                Destroy(child.gameObject);
            }

            //Adaptive resize
            float contentHeight = levelCount * LevelItem.LEVEL_ITEM_HEIGHT + 10;
            RectTransform rectTransformList = content.GetComponent<RectTransform>();
            // The height matches the placement below: levelCount rows of LEVEL_ITEM_HEIGHT plus a
            // 10-unit top margin, so scrolling stops at the last item.
            rectTransformList.sizeDelta = new Vector2(rectTransformList.sizeDelta.x, contentHeight);

            // The grandparent of Content is the ScrollRect's rect, and half its width centres each
            // item.
            RectTransform rectTransformWindow = content.transform.parent.transform.parent.GetComponent<RectTransform>();

            // firstPulse latches once the first unfinished level is flagged, so only that level
            // pulses: with levels 0 and 1 completed, only level 2 pulses.
            bool firstPulse = false;
            //new levels
            for (int i = 0; i < levelCount; i++)
            {
                bool levelUnlocked = mainSet.worlds[world].levelPacks[pack].isLevelUnlocked(i);
                LevelItem levelItem = Instantiate(levelListPrefab, content.transform);
                levelItem.levelIndex = i;
                levelItem.locked = !levelUnlocked;
                levelItem.pulse = !firstPulse && !mainSet.worlds[world].levelPacks[pack].levels[i].completed;
                firstPulse |= levelItem.pulse;
                // Item i is centred half a row below its top edge, under the 10-unit margin, so
                // level 0 sits at -(H/2 + 10) and level 1 at -(1.5H + 10).
                levelItem.transform.localPosition = new Vector2(rectTransformWindow.sizeDelta.x / 2, -i * LevelItem.LEVEL_ITEM_HEIGHT - (LevelItem.LEVEL_ITEM_HEIGHT / 2) - 10);
                // Locked levels get no click handler unless the deployment settings turn off
                // progress tracking. The lambda captures this iteration's levelItem, so each
                // button reports its own index.
                if (levelUnlocked || !ELSingleton<ApplicationSettings>.Instance.deploymentSettings.trackLevelProgress)
                    levelItem.GetComponent<CommonButton>().OnClick.AddListener(() => { PlayButton(levelItem.levelIndex); });
            }
        }

        Text pack_name = transform.Find("Center/TitleText").GetComponent<Text>();
        pack_name.text = mainSet.worlds[world].levelPacks[pack].name;

        CommonCheckbox packCompleted = transform.Find("Center/Completed").GetComponent<CommonCheckbox>();
        packCompleted.checkMark = mainSet.worlds[world].levelPacks[pack].completed;
    }

    public void PlayButton(int levelIndex)
    {
        LevelSet mainSet = ELSingleton<ApplicationLevelsSettings>.Instance.levelSet;
        int world = mainSet.currentWorld;
        int packIndex = mainSet.worlds[world].currentLevelPack;
        // The chosen index reaches the game only through the pack's currentLevel, so it must be
        // set before the controller switches screens.
        mainSet.worlds[world].levelPacks[packIndex].currentLevel = levelIndex;

        ELSingleton<ApplicationController>.Instance.ShowGameAfterLevelMenu();
    }

    public void BackButton()
    {
        ELSingleton<ApplicationController>.Instance.ShowPackMenuAfterLevelMenu();
    }

    public void RanchButton()
    {
        ELSingleton<ApplicationController>.Instance.ShowRanchAfterWorldPackLevelMenu();
    }
}
