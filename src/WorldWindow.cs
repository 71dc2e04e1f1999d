/*
 * Builds and shows the grid of worlds, three per row, with a tutorial mode that hides navigation
 * and animates a pointing hand. ShowWindow sets up tutorial or normal mode, rebuilds the grid
 * through PrepareWindow, then staggers the progress bars and after them every active CommonButton,
 * which includes the WorldItem tiles. PlayButton writes the chosen world into the shared LevelSet
 * before the controller changes screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldWindow : ELWindow<WorldWindow>
{
    public WorldItem worldListPrefab;
    public CommonButton backButton;
    public CommonButton ranchButton;

    public GameObject tutorialHand;
    private Animator tutorialHandAnimator;
    public Text titleText;
    public Progress progress;

    public AudioClip tutorialSound;

    void Start()
    {
        base.Start();

        // Cached for StartHandAnimation, which ShowWindow schedules 1.5 seconds ahead, so Start
        // must have run before that fires.
        tutorialHandAnimator = tutorialHand.GetComponent<Animator>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (backButton.gameObject.activeInHierarchy)
                BackButton();
        }
    }

    public void ShowWindow()
    {
        // Hiding the back button in tutorial mode also disables Escape, because Update checks that
        // button's visibility.
        if (!ELSingleton<TutorialManager>.Instance.IsCompleted)
        {
            backButton.gameObject.SetActive(false);
            ranchButton.gameObject.SetActive(false);
            tutorialHand.SetActive(true);
            Invoke("StartHandAnimation", 1.5f);

            ELSingleton<AudioManager>.Instance.PlaySfx(tutorialSound);
        }
        else
        {
            backButton.gameObject.SetActive(true);
            ranchButton.gameObject.SetActive(true);
            tutorialHand.gameObject.SetActive(false);
        }

        PrepareWindow();

        base.ShowWindow();

        transform.Find("Center").GetComponent<Animator>().SetTrigger("Show");

        Component[] buttons;

        // Progress bars are animated before buttons here, the reverse of the pack and level
        // windows.
        float time = 0.4f;

        buttons = gameObject.GetComponentsInChildren<Progress>();
        foreach (Progress prog in buttons)
        {
            if (prog.gameObject.activeInHierarchy)
            {
                prog.Show(time);
                time += 0.1f;
            }
        }

        buttons = gameObject.GetComponentsInChildren<CommonButton>();
        foreach (CommonButton button in buttons)
        {
            if (button.gameObject.activeInHierarchy)
            {
                button.Show(time);
                if (button.haveShowAnimation)
                    time += 0.1f;
            }
        }
    }

    public void StartHandAnimation()
    {
        tutorialHandAnimator.SetBool("Click", true);
        tutorialHandAnimator.SetTrigger("Show");
    }

    public void PrepareWindow()
    {
        int worldLevels = ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.GetLevelsCount(false);
        int completeLevels = ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.GetLevelsCount(true);
        progress.SetValue(null, string.Format("{0}/{1}", completeLevels, worldLevels), 1.0f * completeLevels / worldLevels);

        LevelSet mainSet = ELSingleton<ApplicationLevelsSettings>.Instance.levelSet;
        int worldCount = mainSet.worlds.Count;

        GameObject content = transform.Find("Center/WindowInside/Viewport/Content").gameObject;
        ScrollRect scrollRect = transform.Find("Center/WindowInside").GetComponent<ScrollRect>();
        if (scrollRect)
        {
            scrollRect.verticalNormalizedPosition = 1;
        }

        if (content)
        {
            //old worlds destroy
            foreach (Transform child in content.transform)
            {
                child.gameObject.SetActive(false);
                Destroy(child.gameObject);
            }

            //Adaptive resize, by the visible worlds as the grid below places them
            int worldRow = ELSingleton<ApplicationLiveXmlSettings>.Instance.levelConfigs.GetRange(0, worldCount).FindAll(config => config.visible).Count / 3 + 1;
            // Rows are visible worlds divided by 3, plus 1, so there is always room for the
            // placeholder row: 4 visible worlds give 2 rows and 6 give 3. levelConfigs must hold
            // at least worldCount entries for GetRange.
            float contentHeight = worldRow * WorldItem.WORLD_ITEM_HEIGHT;
            RectTransform rectTransformList = content.GetComponent<RectTransform>();
            rectTransformList.sizeDelta = new Vector2(rectTransformList.sizeDelta.x, contentHeight);

            RectTransform rectTransformWindow = content.transform.parent.transform.parent.GetComponent<RectTransform>();


            // worldNumber counts only placed tiles, so hidden worlds leave no gap, while
            // worldIndex keeps the real index i.
            int worldNumber = 0;
            //new worlds
            for (int i = 0; i < worldCount; i++)
            {
                if (!ELSingleton<ApplicationLiveXmlSettings>.Instance.levelConfigs[i].visible) continue;

                bool worldOpened = mainSet.isWorldUnlocked(i);
                WorldItem worldItem = Instantiate(worldListPrefab, content.transform);
                float levelWidth = rectTransformWindow.sizeDelta.x / 3;
                worldItem.worldIndex = i;
                worldItem.locked = !worldOpened;
                // Slot n goes to column n%3 and row n/3. With a window width of 540 each column is
                // 180 wide, so slot 4 sits at x 270 and y -307.5.
                worldItem.transform.localPosition = new Vector2(levelWidth * (worldNumber % 3)  + levelWidth / 2, -(worldNumber /3) * WorldItem.WORLD_ITEM_HEIGHT - (WorldItem.WORLD_ITEM_HEIGHT / 2));
                worldItem.Prepare();
                // Locked worlds get no listener unless progress tracking is off; each lambda reads
                // its own tile's worldIndex.
                if (worldOpened || !ELSingleton<ApplicationSettings>.Instance.deploymentSettings.trackLevelProgress)
                    worldItem.GetComponent<CommonButton>().OnClick.AddListener(() => { PlayButton(worldItem.worldIndex); });
                worldNumber++;
            }

            //puting empties for alignment

            for (int i = worldNumber; i < ((worldNumber+3) / 3) * 3; i++)
            {
                // Fills the last row with coming-soon tiles up to the next multiple of three, or
                // adds a whole row when the count is already a multiple: 4 visible worlds add
                // slots 4 and 5, and 6 add slots 6 to 8.
                WorldItem worldItem = Instantiate(worldListPrefab, content.transform);
                float levelWidth = rectTransformWindow.sizeDelta.x / 3;
                // Index -1 makes Prepare show the placeholder and skip the badge; no click
                // listener is attached.
                worldItem.worldIndex = -1;
                worldItem.locked = false;
                worldItem.transform.localPosition = new Vector2(levelWidth * (i % 3) + levelWidth / 2, -(i / 3) * WorldItem.WORLD_ITEM_HEIGHT - (WorldItem.WORLD_ITEM_HEIGHT / 2));
                worldItem.Prepare();
            }
        }

        titleText.text = ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_MENU_TODO);
    }

    public void PlayButton(int worldIndex)
    {
        LevelSet mainSet = ELSingleton<ApplicationLevelsSettings>.Instance.levelSet;
        if (!ELSingleton<TutorialManager>.Instance.IsCompleted)
        {
            // During the tutorial the tapped world is ignored: the first level of the first pack
            // of world 0 starts directly.
            mainSet.currentWorld = 0;
            mainSet.worlds[0].currentLevelPack = 0;
            mainSet.worlds[0].levelPacks[0].currentLevel = 0;
            ELSingleton<ApplicationController>.Instance.ShowGameAfterWorldMenu();
        }
        else
        {
            // The pack menu reads the choice from currentWorld on the shared set.
            mainSet.currentWorld = worldIndex;
            ELSingleton<ApplicationController>.Instance.ShowPackMenuAfterWorldMenu();
        }
    }

    public void BackButton()
    {
        ELSingleton<ApplicationController>.Instance.ShowMainMenuAfterWorldMenu();
    }

    public void RanchButton()
    {
        ELSingleton<ApplicationController>.Instance.ShowRanchAfterWorldPackLevelMenu();
    }
}
