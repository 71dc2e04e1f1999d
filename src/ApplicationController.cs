/*
 * Drives screen flow from one singleton component. On the first LateUpdate it shows the loading
 * window, handing it this object and the method name StartInvoke. StartInvoke stamps the start
 * time and asks the settings singleton to load, naming ShowMainMenuAfterLoading; that method keeps
 * the loading screen up for at least two seconds, then leads to the main menu and its popups. The
 * other navigation pairs show the transition window and, 0.25 s later, swap windows in their
 * matching Invoke method. Saving on pause or quit is enabled only once the main menu has appeared
 * after loading.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class ApplicationController : ELSingleton<ApplicationController>
{
	public ApplicationController()
	{
	}
	
	void Start() 
	{
		// Mobile and all other platforms get the same 60 fps target.
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			Application.targetFrameRate = 60;
		else
			Application.targetFrameRate = 60;
		
        // A touch must move 64 pixels before the EventSystem treats it as a drag rather than a
        // click.
        EventSystem.current.pixelDragThreshold = 64;
    }
    
    /// <summary>
    /// True until the first LateUpdate, so the loading window is requested once per component
    /// lifetime.
    /// </summary>
    private bool start = true;
    
    //--------
    public void StartInvoke()
    {
    	// Recorded in unscaled real time; ShowMainMenuAfterLoading measures the minimum
    	// loading-screen duration from this moment.
    	startTime = Time.realtimeSinceStartup;
    	// The follow-up method is passed as a string, so renaming ShowMainMenuAfterLoading breaks
    	// this link without a compile error.
    	ELSingleton<ApplicationSettings>.Instance.LoadSettings(this, "ShowMainMenuAfterLoading");
    }
    
	void Update() 
	{	
	}
	
	void LateUpdate()
	{
		// Runs once, on the first LateUpdate, which comes after the Start calls of objects active
		// at scene load.
		if(start)
		{
			ELSingleton<LoadingController>.Instance.ShowWindow(this, "StartInvoke");
			start = false;
		}
	}
	
	public void TestEmojiUnicode()
	{
		// For each configured local push, fetches the i-th regular and daily-reward push strings,
		// whose keys are consecutive offsets from the _0 constants, and runs them through the
		// decode test; return values are not kept.
		for(int i = 0; i < ELSingleton<ApplicationLiveXmlSettings>.Instance.localPushSettings.count; ++i)
		{
			ELSingleton<LanguageSettings>.Instance.DecodeEncodedNonAsciiCharactersTest(ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_MENU_LOCAL_PUSH_0 + i));
			ELSingleton<LanguageSettings>.Instance.DecodeEncodedNonAsciiCharactersTest(ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_MENU_DAILY_REWARD_LOCAL_PUSH_0 + i));
		}
	}
	
    public void RegisterForNotif()
	{
	}

	void ScheduleNotification()
	{
		if(ELSingleton<ApplicationSettings>.Instance.loadCompleated)
		{
		}
	}
    
    /// <summary>
    /// Mirrors the focus and pause callbacks; whichever fired last sets it.
    /// </summary>
    private bool isPaused = false;

    /// <summary>
    /// Stays false until ShowMainMenuAfterLoadingInvoke, so pausing or quitting on the loading
    /// screen saves nothing.
    /// </summary>
    private bool isSaveEnabled = false;
    
    //--------
    void OnApplicationFocus(bool hasFocus) 
    {
        isPaused = !hasFocus;
    }

    //--------
    void OnApplicationPause(bool pauseStatus) 
    {	
        isPaused = pauseStatus;

        // Saves only when pausing, not on resume, and only after the main menu first appeared.
        if (isPaused && isSaveEnabled)
        {
            ELSingleton<ApplicationSettings>.Instance.Save();
        }
    }

    //--------
    void OnApplicationQuit()
    {
        // Same gate as on pause: quitting before the main menu appears skips the save.
        if (isSaveEnabled)
        {
            ELSingleton<ApplicationSettings>.Instance.Save(); 
        }
    }
    
    //--------
    float startTime = 0.0f;
    
    //--------
    void ShowMainMenuAfterLoading()
    {
    	// Keeps the loading screen up for at least 2 s after StartInvoke: with startTime 5.0 and
    	// now 5.6, elapsed is 0.6, so it re-invokes itself in 2 - 5.6 + 5.0 + 0.1 = 1.5 s; the
    	// extra 0.1 s makes the retry land past the 2 s mark so it passes this check.
    	if(Time.realtimeSinceStartup - startTime < 2.0f)
    	{
    		Invoke("ShowMainMenuAfterLoading", 2.0f - Time.realtimeSinceStartup + startTime + 0.1f);
			return;
    	}

    	// The swap to the main menu happens 0.25 s after the transition window appears.
    	ELSingleton<TransitionWindow>.Instance.ShowWindow();
    	Invoke("ShowMainMenuAfterLoadingInvoke", 0.25f);
    }
    
    //--------
    void ShowMainMenuAfterLoadingInvoke()
    {
    	// The loading controller's GameObject is deactivated directly rather than closed through a
    	// window method.
    	ELSingleton<LoadingController>.Instance.gameObject.SetActive(false);
    	ELSingleton<MainMenuController>.Instance.ShowWindow();
    	// From here on, pause and quit trigger a save.
    	isSaveEnabled = true;

    	ELSingleton<MainMenuController>.Instance.PlayMusic();
    	// Banner, interstitial and rewarded video are requested only on this first arrival at the
    	// main menu, not on later returns.
    	ELSingleton<FyberManager>.Instance.RequestBanner();
    	ELSingleton<FyberManager>.Instance.RequestInterstitial();
    	ELSingleton<FyberManager>.Instance.RequestRewardedVideo();
    	
    	// Popups are considered 1 s after the main menu is shown.
    	Invoke("ShowMainMenuAfterLoadingTransitionInvoke", 1.0f);
    }
    
    //--------
    void ShowMainMenuAfterLoadingTransitionInvoke()
    {
		// Short-circuit order: the upgrade popup is tried first, the what's-new popup only if that
		// returned false, and the daily reward only if both returned false.
		if(!ELSingleton<UpgradePopUp>.Instance.ShowPopUp() &&
		   !ELSingleton<WhatsNewPopUp>.Instance.ShowPopUp())
			DailyRewardPopUpAction();
    }

	//--------
	public void DailyRewardPopUpAction()
	{
		ELSingleton<DailyRewardPopUp>.Instance.ShowPopUp();
	}
    
    //--------
    public void ShowGameAfterMainMenu()
    {
    	// Pattern shared by every navigation pair below: show the transition window now and
    	// schedule the matching Invoke method by name after 0.25 s, where the old window is hidden
    	// and the new one shown; the string must match the method name exactly.
    	ELSingleton<TransitionWindow>.Instance.ShowWindow();
    	Invoke("ShowGameAfterMainMenuInvoke", 0.25f);
    }
    
    //--------
    public void ShowGameAfterMainMenuInvoke()
    {
    	ELSingleton<MainMenuController>.Instance.HideWindow();
    	ELSingleton<GameController>.Instance.ShowWindow();
    }
    
    //--------
    public void ShowGameAfterRanch()
    {
    	ELSingleton<TransitionWindow>.Instance.ShowWindow();
    	Invoke("ShowGameAfterRanchInvoke", 0.25f);
    }
    
    //--------
    public void ShowGameAfterRanchInvoke()
    {
    	ELSingleton<RanchWindow>.Instance.HideWindow();
    	ELSingleton<GameController>.Instance.ShowWindow();
    }
    
    //--------
    public void ShowGameAfterWorldMenu()
    {
    	ELSingleton<TransitionWindow>.Instance.ShowWindow();
    	Invoke("ShowGameAfterWorldMenuInvoke", 0.25f);
    }
    
    //--------
    public void ShowGameAfterWorldMenuInvoke()
    {
    	ELSingleton<WorldWindow>.Instance.HideWindow();
    	ELSingleton<GameController>.Instance.ShowWindow();
    }
    
    //--------
    public void ShowGameAfterLevelMenu()
    {
    	ELSingleton<TransitionWindow>.Instance.ShowWindow();
    	Invoke("ShowGameAfterLevelMenuInvoke", 0.25f);
    }
    
    //--------
    public void ShowGameAfterLevelMenuInvoke()
    {
    	ELSingleton<LevelWindow>.Instance.HideWindow();
    	ELSingleton<GameController>.Instance.ShowWindow();
    }
    
    //--------
    public void HideTransition()
    {
    	// Closes the transition window; no method in this class calls it.
    	ELSingleton<TransitionWindow>.Instance.HideWindow();	
    }
    
    //--------
    public void ShowMenuAfterGame()
    {
    	ELSingleton<TransitionWindow>.Instance.ShowWindow();
    	Invoke("ShowMenuAfterGameInvoke", 0.25f);
    }
    
    //--------
    public void ShowMenuAfterGameInvoke()
    {
    	ELSingleton<GameController>.Instance.HideWindow();	
    	ELSingleton<MainMenuController>.Instance.ShowWindow();
    	ELSingleton<MainMenuController>.Instance.PlayMusic();
    }
    
    //--------
    public void ShowWorldMenuAfterMenu()
    {
    	ELSingleton<TransitionWindow>.Instance.ShowWindow();
    	Invoke("ShowWorldMenuAfterMenuInvoke", 0.25f);
    }
    
    //--------
    public void ShowWorldMenuAfterMenuInvoke()
    {
    	ELSingleton<MainMenuController>.Instance.HideWindow();	
    	ELSingleton<WorldWindow>.Instance.ShowWindow();
    }
    
    //--------
    public void ShowPackMenuAfterWorldMenu()
    {
    	ELSingleton<TransitionWindow>.Instance.ShowWindow();
    	Invoke("ShowPackMenuAfterWorldMenuInvoke", 0.25f);
    }
    
    //--------
    public void ShowPackMenuAfterWorldMenuInvoke()
    {
    	ELSingleton<WorldWindow>.Instance.HideWindow();	
    	ELSingleton<PackWindow>.Instance.PrepareWindow(false);
    	ELSingleton<PackWindow>.Instance.ShowWindow();
    }
    
    //--------
    public void ShowLevelMenuAfterPackMenu()
    {
    	ELSingleton<TransitionWindow>.Instance.ShowWindow();
    	Invoke("ShowLevelMenuAfterPackMenuInvoke", 0.25f);
    }
    
    //--------
    public void ShowLevelMenuAfterPackMenuInvoke()
    {
    	ELSingleton<PackWindow>.Instance.HideWindow();	
    	ELSingleton<LevelWindow>.Instance.PrepareWindow();
    	ELSingleton<LevelWindow>.Instance.ShowWindow();
    }
    
    //--------
    public void ShowLevelMenuAfterGame()
    {
    	ELSingleton<TransitionWindow>.Instance.ShowWindow();
    	Invoke("ShowLevelMenuAfterGameInvoke", 0.25f);
    }
    
    //--------
    public void ShowLevelMenuAfterGameInvoke()
    {
    	ELSingleton<GameController>.Instance.HideWindow();	
    	ELSingleton<LevelWindow>.Instance.PrepareWindow();
    	ELSingleton<LevelWindow>.Instance.ShowWindow();
    	// Returning from the game restarts the menu music, as do ShowMenuAfterGameInvoke,
    	// ShowPackMenuAfterGameInvoke and ShowRanchAfterGameInvoke, but not
    	// ShowRanchAfterGameWheelInvoke; menu-to-menu swaps leave the music alone.
    	ELSingleton<MainMenuController>.Instance.PlayMusic();
    }
    
    //--------
    public void ShowMainMenuAfterWorldMenu()
    {
    	ELSingleton<TransitionWindow>.Instance.ShowWindow();
    	Invoke("ShowMainMenuAfterWorldMenuInvoke", 0.25f);
    }
    
    //--------
    public void ShowMainMenuAfterWorldMenuInvoke()
    {
    	ELSingleton<WorldWindow>.Instance.HideWindow();	
    	ELSingleton<MainMenuController>.Instance.ShowWindow();
    }
    
    //--------
    public void ShowWorldMenuAfterPackMenu()
    {
    	ELSingleton<TransitionWindow>.Instance.ShowWindow();
    	Invoke("ShowWorldMenuAfterPackMenuInvoke", 0.25f);
    }
    
    //--------
    public void ShowWorldMenuAfterPackMenuInvoke()
    {
    	ELSingleton<PackWindow>.Instance.HideWindow();	
    	ELSingleton<WorldWindow>.Instance.ShowWindow();
    }
    
    //--------
    public void ShowWorldMenuAfterRanch()
    {
    	ELSingleton<TransitionWindow>.Instance.ShowWindow();
    	Invoke("ShowWorldMenuAfterRanchInvoke", 0.25f);
    }
    
    //--------
    public void ShowWorldMenuAfterRanchInvoke()
    {
    	ELSingleton<RanchWindow>.Instance.HideWindow();	
    	ELSingleton<WorldWindow>.Instance.ShowWindow();
    }
    
    //--------
    public void ShowPackMenuAfterLevelMenu()
    {
    	ELSingleton<TransitionWindow>.Instance.ShowWindow();
    	Invoke("ShowPackMenuAfterLevelMenuInvoke", 0.25f);
    }
    
    //--------
    public void ShowPackMenuAfterLevelMenuInvoke()
    {
    	ELSingleton<LevelWindow>.Instance.HideWindow();	
    	ELSingleton<PackWindow>.Instance.PrepareWindow(false);
    	ELSingleton<PackWindow>.Instance.ShowWindow();
    }
    
    //--------
    public void ShowPackMenuAfterGame()
    {
    	ELSingleton<TransitionWindow>.Instance.ShowWindow();
    	Invoke("ShowPackMenuAfterGameInvoke", 0.25f);
    }
    
    //--------
    public void ShowPackMenuAfterGameInvoke()
    {
    	ELSingleton<GameController>.Instance.HideWindow();	
    	// Only the path from the game passes true to PrepareWindow; the world and level menu paths
    	// pass false.
    	ELSingleton<PackWindow>.Instance.PrepareWindow(true);
    	ELSingleton<PackWindow>.Instance.ShowWindow();
    	ELSingleton<MainMenuController>.Instance.PlayMusic();
    }
    
    //--------
    public void ShowRanchAfterMainMenu()
    {
    	ELSingleton<TransitionWindow>.Instance.ShowWindow();
    	Invoke("ShowRanchAfterMainMenuInvoke", 0.25f);
    }
    
    //--------
    public void ShowRanchAfterMainMenuInvoke()
    {
    	// Incomplete tutorial picks EnterFromMenuTutorial, a completed one picks EnterFromMenu.
    	bool isTutorialPending = !ELSingleton<TutorialManager>.Instance.IsCompleted;
    	
    	ELSingleton<MainMenuController>.Instance.HideWindow();	
    	ELSingleton<RanchWindow>.Instance.SetEnterSequence(isTutorialPending ? RanchWindow.RanchWindowEnterState.EnterFromMenuTutorial: RanchWindow.RanchWindowEnterState.EnterFromMenu);
    	ELSingleton<RanchWindow>.Instance.ShowWindow();
    }
    
    //--------
    public void ShowRanchAfterInvite()
    {
    	ELSingleton<TransitionWindow>.Instance.ShowWindow();
    	Invoke("ShowRanchAfterInviteInvoke", 0.25f);
    }
    
    //--------
    public void ShowRanchAfterInviteInvoke()
    {
    	ELSingleton<MainMenuController>.Instance.HideWindow();	
    	ELSingleton<RanchWindow>.Instance.SetEnterSequence(RanchWindow.RanchWindowEnterState.EnterFromInvite);
    	ELSingleton<RanchWindow>.Instance.ShowWindow();
    }
    
    
    //--------
    public void ShowRanchAfterWorldPackLevelMenu()
    {
    	ELSingleton<TransitionWindow>.Instance.ShowWindow();
    	Invoke("ShowRanchAfterWorldPackLevelMenuInvoke", 0.25f);
    }
    
    //--------
    public void ShowRanchAfterWorldPackLevelMenuInvoke()
    {
    	// The caller may come from any of these three menus, so each is hidden only if its
    	// component is enabled; the ranch then enters as if from the main menu.
    	if(ELSingleton<WorldWindow>.Instance.enabled) ELSingleton<WorldWindow>.Instance.HideWindow();	
    	if(ELSingleton<PackWindow>.Instance.enabled) ELSingleton<PackWindow>.Instance.HideWindow();	
    	if(ELSingleton<LevelWindow>.Instance.enabled) ELSingleton<LevelWindow>.Instance.HideWindow();	
    	ELSingleton<RanchWindow>.Instance.SetEnterSequence(RanchWindow.RanchWindowEnterState.EnterFromMenu);
    	ELSingleton<RanchWindow>.Instance.ShowWindow();
    }
    
    //--------
    public void ShowRanchAfterGameWheel()
    {
    	ELSingleton<TransitionWindow>.Instance.ShowWindow();
    	Invoke("ShowRanchAfterGameWheelInvoke", 0.25f);
    }
    
    //--------
    public void ShowRanchAfterGameWheelInvoke()
    {
    	ELSingleton<GameController>.Instance.HideWindow();	
    	// The wishing well's last completed item index is passed as the second argument of the
    	// wheel entry sequence.
    	ELSingleton<RanchWindow>.Instance.SetEnterSequence(RanchWindow.RanchWindowEnterState.EnterFromWheel, ELSingleton<WishingWellManager>.Instance.LastCompleatedItemIndex());
    	ELSingleton<RanchWindow>.Instance.ShowWindow();
    }
    
    //--------
    public void ShowRanchAfterGame()
    {
    	ELSingleton<TransitionWindow>.Instance.ShowWindow();
    	Invoke("ShowRanchAfterGameInvoke", 0.25f);
    }
    
    //--------
    public void ShowRanchAfterGameInvoke()
    {
    	ELSingleton<GameController>.Instance.HideWindow();	
    	// currentWorld minus one is passed, so world 3 gives 2 and world 1 gives 0.
    	ELSingleton<RanchWindow>.Instance.SetEnterSequence(RanchWindow.RanchWindowEnterState.EnterFromIngame, ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.currentWorld-1);
    	ELSingleton<RanchWindow>.Instance.ShowWindow();
    	ELSingleton<MainMenuController>.Instance.PlayMusic();
    }
    
    //--------
    public void ShowMainMenuAfterRanch()
    {
    	ELSingleton<TransitionWindow>.Instance.ShowWindow();
    	Invoke("ShowMainMenuAfterRanchInvoke", 0.25f);
    }
    
    //--------
    public void ShowMainMenuAfterRanchInvoke()
    {
    	ELSingleton<RanchWindow>.Instance.HideWindow();	
    	ELSingleton<MainMenuController>.Instance.ShowWindow();
    }


    /// <summary>
    /// Converts an (x, y) offset from the screen centre to a world point: offsets are multiplied by
    /// the Canvas scaleFactor on this controller's GameObject, so on a 1080-pixel-wide screen with
    /// scale 2, x = 10 gives screen x 540 + 20 = 560. Needs Camera.main and that Canvas to exist;
    /// the returned z is set to 90 regardless of camera depth.
    /// </summary>
    public static Vector3 GetWorldPositionDelta(float x, float y)
    {
	    Debug.Log(Camera.main.transform.position.z);
	    Debug.Log(Camera.main.farClipPlane);
	    Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth / 2.0f + x * ELSingleton<ApplicationController>.Instance.GetComponent<Canvas>().scaleFactor,
			                              	   Camera.main.pixelHeight / 2.0f + y * ELSingleton<ApplicationController>.Instance.GetComponent<Canvas>().scaleFactor, 
			                                   0));
	  	pos.z = 90.0f;
		return pos;
    }

    /// <summary>
    /// Rejects any character besides digits and '.', so "12.1b" or "-1" fail before
    /// Version.TryParse; an empty string passes, and the caller checks length first.
    /// </summary>
    bool IsValidVersionString(string v) {
		for(int i = 0; i < v.Length; ++i) {
			char ch = v[i];
			if (ch != '.' && (ch < '0' || ch > '9')) return false;
		}
		return true;
    }
    
    /// <summary>
    /// Reads the last space-separated word of SystemInfo.operatingSystem as a version; for example
    /// "X OS 12.1" yields 12.1. Returns null when that word has other characters or is no version,
    /// such as "12" or "12..1".
    /// </summary>
    public Version GetIOSSystemVersion() {
    	string osName = SystemInfo.operatingSystem;
		Debug.Log(osName);
   		if (osName != null && osName.Length > 0) {
			// Trimming keeps a trailing space from leaving an empty last word after Split.
			osName = osName.Trim();
			if (osName != null && osName.Length > 0) {
				string[] osNameParts = osName.Split(' ');
				if (osNameParts != null && osNameParts.Length > 0) {
					// Only the last word is read, so "X OS 12.1 beta" yields "beta" and returns
					// null.
					string currVersionStr = osNameParts[osNameParts.Length - 1];
					Version currVersion;
					if (currVersionStr != null && currVersionStr.Length > 0 && IsValidVersionString(currVersionStr) && Version.TryParse(currVersionStr, out currVersion)) {
						return currVersion;
					}
				}
			}
    	}
		return null;    	
    }
}
