/*
 * Runs the ranch screen as a short timed sequence. SetEnterSequence must run before ShowWindow,
 * because it sets the entry mode, the target index, the coin counter and the character's
 * visibility, and it turns touch panning off. ShowWindow sets up wheel items, world items and
 * buttons for that mode and then, through Invoke, starts a zoom. SetState chains timed steps
 * (zoom, unlock, idle), and Idle turns touch panning back on. Each frame, Update spins the
 * propellers, maps Escape to the visible navigation button and moves the coin label toward the
 * real total.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Ranch window.
/// </summary>
public class RanchWindow : ELWindow<RanchWindow>
{
	public enum RanchWindowEnterState
	{
		EnterFromMenu,
		EnterFromMenuTutorial,
		EnterFromIngame,
		EnterFromWheel,
		EnterFromInvite,
		ZoomInToWorld,
		ZoomInToWheelItem,
		ZoomInToInviteItem,
		ZoomInToWorldTutorial,
		UnlockWorld,
		UnlockWheelItem,
		UnlockInviteItem,
		Idle
	}

	public AudioClip unlockSound;
	public AudioClip sparkleSound;
	public GameObject tutorialHand;
	private Animator tutorialHandAnimator;
	public GameObject sara;
	public Animator creamShop;
	public Sprinkler[] sprinklers;
	public GameObject[] worldExtraItems;
	public CommonPanZoom panZoomView;
	public RanchItem[] worldItems;
	public WheelItem[] wheelItems;
	public CommonButton backButton;
	public CommonButton packButton;
	public Animator glowBackButton;
	public GameObject[] propelers;

	/// <summary>
	/// state is the current step and changes on every SetState. enterState keeps the entry mode for
	/// the whole visit. enterIndex is the world or wheel item being unlocked.
	/// </summary>
	RanchWindowEnterState state;
	RanchWindowEnterState enterState;
	int enterIndex;

	#region UI
	public CommonButtonText scoreButton;
	public CommonButtonText harvestButton;
	[HideInInspector]
	public bool scoreButtonUpdate;
	/// <summary>
	/// The coin value shown on the label. It trails the real total so that gains count up on
	/// screen.
	/// </summary>
	public int scoreButtonCoins = 0;
	#endregion

	#region Coins
	public Coin coinPrefab;
	public GameObject coins;
	public Animator coinsButtonContainer;
	#endregion

	#region Mono Behaviour
	void Awake ()
	{ 
		tutorialHandAnimator = tutorialHand.GetComponent<Animator>();
	}		
	
	void Start ()
	{ 
		base.Start ();
	}
	
	void Update ()
	{
		// Negative z angles with different speeds (30 and 16 degrees per second), scaled by
		// deltaTime so the spin does not depend on frame rate.
		propelers [0].transform.Rotate (new Vector3 (0f, 0f, Time.deltaTime * -30f));
		propelers [1].transform.Rotate (new Vector3 (0f, 0f, Time.deltaTime * -16f));

		// If both buttons were active, one Escape press would run both actions.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (backButton.gameObject.activeInHierarchy) {
				BackButton ();
			}
			if (packButton.gameObject.activeInHierarchy) {
				PackButton ();
			}
		}

		#region Button Value
		if (scoreButtonUpdate) {
			// Steps by 10 per frame while the gap is over 10, then by 1, and snaps down when the
			// total is lower. Example: a display of 100 and a total of 125 goes 110, 120, then 121
			// through 125.
			if (ELSingleton<ApplicationSettings>.Instance.GetCoins () - scoreButtonCoins > 10) {
				scoreButtonCoins += 10;
			} else if (ELSingleton<ApplicationSettings>.Instance.GetCoins () > scoreButtonCoins) {
				scoreButtonCoins += 1;
			} else {
				scoreButtonCoins = ELSingleton<ApplicationSettings>.Instance.GetCoins ();
			}
		}
		// Written every frame even when counting is off, so a value frozen by SetEnterSequence
		// stays on screen.
		scoreButton.Text = scoreButtonCoins.ToString ();
		#endregion
	}
	#endregion

	public void ShowWindow ()
	{
		base.ShowWindow ();

		tutorialHand.gameObject.SetActive (false);

		// Recenters the pan view before any zoom in the entry branches below.
		panZoomView.SetInitPosition (0, new Vector2 (0.5f, 0.5f));

		// Coins that became ready while the ranch was closed show on entry.
		ResetCoinButtons ();
		UpdateCoinButtons ();

		// Only EnterFromMenu goes straight to Idle. The other branches keep touch disabled and
		// schedule a zoom, and panning comes back only when the chain reaches Idle.
		switch (state) {
		case RanchWindowEnterState.EnterFromMenu:
			for (int i = 0; i < wheelItems.Length; i++) {
				wheelItems [i].Setup (ELSingleton<WishingWellManager>.Instance.IsItemCompleted (i));

				// The sprinklers follow the completion of wheel item 21.
				if (i == 21) {
					foreach (Sprinkler s in sprinklers) {
						s.gameObject.SetActive (ELSingleton<WishingWellManager>.Instance.IsItemCompleted (i));
					}
				}
			}
			for (int i = 0; i < worldItems.Length; i++) {
				worldItems [i].GetComponent<Animator> ().Play (ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.worlds [i].completed ? "Unlocked" : "Locked");
			}
			backButton.gameObject.SetActive (true);
			packButton.gameObject.SetActive (false);
			creamShop.Play ("Init");
			SetState (RanchWindowEnterState.Idle);
			break;

		case RanchWindowEnterState.EnterFromMenuTutorial:
			for (int i = 0; i < wheelItems.Length; i++) {
				wheelItems [i].Setup (ELSingleton<WishingWellManager>.Instance.IsItemCompleted (i));

				if (i == 21) {
					foreach (Sprinkler s in sprinklers) {
						s.gameObject.SetActive (ELSingleton<WishingWellManager>.Instance.IsItemCompleted (i));
					}
				}
			}
			for (int i = 0; i < worldItems.Length; i++) {
				worldItems [i].GetComponent<Animator> ().Play (ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.worlds [i].completed ? "Unlocked" : "Locked");
			}
			backButton.gameObject.SetActive (false);
			packButton.gameObject.SetActive (false);
			creamShop.Play ("Init");
			Invoke ("ZoomInToWorldTutorialInvoke", 1f);
			break;
		
		case RanchWindowEnterState.EnterFromIngame:
			for (int i = 0; i < wheelItems.Length; i++) {
				wheelItems [i].Setup (ELSingleton<WishingWellManager>.Instance.IsItemCompleted (i));

				if (i == 21) {
					foreach (Sprinkler s in sprinklers) {
						s.gameObject.SetActive (ELSingleton<WishingWellManager>.Instance.IsItemCompleted (i));
					}
				}
			}
			for (int i = 0; i < worldItems.Length; i++) {
				// Worlds below enterIndex show as unlocked and the rest as locked, so the target
				// can play its unlock. Example: with enterIndex 2, worlds 0 and 1 show Unlocked
				// and world 2 and later show Locked.
				worldItems [i].GetComponent<Animator> ().Play (i < enterIndex ? "Unlocked" : "Locked");
			}
			backButton.gameObject.SetActive (false);
			packButton.gameObject.SetActive (false);
			creamShop.Play ("Init");
			Invoke ("ZoomInToWorldInvoke", 2f);
			break;

		case RanchWindowEnterState.EnterFromWheel:
			for (int i = 0; i < wheelItems.Length; i++) {
				// The entered item is set up as not completed so that UnlockWheelItem can reveal
				// it.
				wheelItems [i].Setup (ELSingleton<WishingWellManager>.Instance.IsItemCompleted (i) && i != enterIndex);

				if (i == 21) {
					foreach (Sprinkler s in sprinklers) {
						s.gameObject.SetActive (ELSingleton<WishingWellManager>.Instance.IsItemCompleted (i) && i != enterIndex);
					}
				}
			}
			for (int i = 0; i < worldItems.Length; i++) {
				worldItems [i].GetComponent<Animator> ().Play (ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.worlds [i].completed ? "Unlocked" : "Locked");
			}
			backButton.gameObject.SetActive (false);
			packButton.gameObject.SetActive (false);
			creamShop.Play ("Init");
			Invoke ("ZoomInToWheelItemInvoke", 2f);
			break;
		case RanchWindowEnterState.EnterFromInvite:
			for (int i = 0; i < wheelItems.Length; i++) {
				wheelItems [i].Setup (ELSingleton<WishingWellManager>.Instance.IsItemCompleted (i));

				if (i == 21) {
					foreach (Sprinkler s in sprinklers) {
						s.gameObject.SetActive (ELSingleton<WishingWellManager>.Instance.IsItemCompleted (i));
					}
				}
			}
			for (int i = 0; i < worldItems.Length; i++) {
				worldItems [i].GetComponent<Animator> ().Play (ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.worlds [i].completed ? "Unlocked" : "Locked");
			}
			backButton.gameObject.SetActive (false);
			packButton.gameObject.SetActive (false);
			creamShop.Play ("Init");
			Invoke ("ZoomInToInviteItemInvoke", 2f);
			break;
		}

		for (int i = 0; i < worldExtraItems.Length; i++) {
			// An extra item shows only if its world is both visible and completed.
			worldExtraItems [i].SetActive (i < ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.GetVisibleWorldsCount () && ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.worlds [i].completed);
		}
			
		// Show button animations
		Component[] components = gameObject.GetComponentsInChildren<CommonButton> ();
		// Active buttons appear one by one, 0.1 s apart, in hierarchy order.
		float delay = 0;
		foreach (CommonButton c in components) {
			if (c.gameObject.activeInHierarchy) {
				c.Show (delay);
				delay += 0.1f;
			}
		}
	}

	public void ShowLevelSelectButton ()
	{
		packButton.gameObject.SetActive (true);
		// Collapsed to zero scale before Show(0) is called with no delay.
		packButton.GetComponent<RectTransform>().localScale = new Vector2 (0, 0);
		packButton.Show (0);

		glowBackButton.SetTrigger ("Glow");

		// Show level select arrow
		if (enterIndex == 0 && enterState == RanchWindowEnterState.EnterFromIngame) {
			ELSingleton<TutorialStep5>.Instance.Hide ();
			tutorialHand.gameObject.SetActive (true);
			// Scheduled through Invoke rather than called directly.
			Invoke ("StartHandAnimation", 0f);
		}
	}

	public void ShowBackButton ()
	{
		backButton.gameObject.SetActive (true);
		backButton.GetComponent<RectTransform>().localScale = new Vector2 (0, 0);
		backButton.Show (0);
	}

	public void StartHandAnimation ()
	{
		tutorialHandAnimator.SetBool ("Click", true);
		tutorialHandAnimator.SetTrigger ("Show");
	}

	public void ZoomInToWorldTutorialInvoke ()
	{
		SetState (RanchWindowEnterState.ZoomInToWorldTutorial);
	}

	public void ZoomInToWheelItemInvoke ()
	{
		SetState (RanchWindowEnterState.ZoomInToWheelItem);
	}

	public void ZoomInToInviteItemInvoke ()
	{
		SetState (RanchWindowEnterState.ZoomInToInviteItem);
	}

	public void ZoomInToWorldInvoke ()
	{
		SetState (RanchWindowEnterState.ZoomInToWorld);
	}

	public void UnlockWorldInvoke ()
	{
		SetState (RanchWindowEnterState.UnlockWorld);
	}

	public void UnlockWheelItemInvoke ()
	{
		SetState (RanchWindowEnterState.UnlockWheelItem);
	}

	public void UnlockInviteItemInvoke ()
	{
		SetState (RanchWindowEnterState.UnlockInviteItem);
	}

	public void BackButton ()
	{
		// A visit that started from the wheel returns to the game, and every other visit returns
		// to the main menu.
		if (enterState != RanchWindowEnterState.EnterFromWheel) {
			ELSingleton<ApplicationController>.Instance.ShowMainMenuAfterRanch ();
		} else {
			ELSingleton<ApplicationController>.Instance.ShowGameAfterRanch ();
		}
			
		// GetComponentsInChildren without arguments skips inactive children, so only active items
		// are ended.
		Component[] components = gameObject.GetComponentsInChildren<RanchItem> ();
		foreach (RanchItem c in components) {
			c.End ();
		}
		components = gameObject.GetComponentsInChildren<WheelItem> ();
		foreach (WheelItem c in components) {
			c.EndParticles ();
		}
	}

	public void StopParticles ()
	{
		Component[] components = gameObject.GetComponentsInChildren<RanchItem> ();
		foreach (RanchItem c in components) {
			c.Stop ();
		}
	}

	public void PackButton ()
	{
		ELSingleton<ApplicationController>.Instance.ShowWorldMenuAfterRanch ();

		Component[] components = gameObject.GetComponentsInChildren<RanchItem> ();
		foreach (RanchItem c in components) {
			c.End ();
		}
		components = gameObject.GetComponentsInChildren<WheelItem> ();
		foreach (WheelItem c in components) {
			c.EndParticles ();
		}

		// Analytics
		if (enterState == RanchWindowEnterState.EnterFromMenuTutorial) {
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add ("tutorialComplete", "farm");
			ELSingleton<AnalyticsManager>.Instance.Event ("tutorialComplete", parameters);
		} else if (enterIndex == 0 && !ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.worlds [1].levelPacks [0].levels [0].completed) {
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters.Add ("tutorialComplete", "firstWorldComplete");
			ELSingleton<AnalyticsManager>.Instance.Event ("tutorialComplete", parameters);
		}
	}

	public void PopUp ()
	{
		// Waits 3 s before the world success popup.
		Invoke ("PopUpInvoke", 3f);
	}

	public void PopUpInvoke ()
	{
		// Cancels every pending Invoke on this window, so no other queued step or second
		// PopUpInvoke fires afterward.
		CancelInvoke ();

		ELSingleton<RanchWorldSuccessPopUp>.Instance.ShowPopUp (ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.worlds [enterIndex].name, enterIndex);
	}

	public void PopUpNextButton ()
	{
		// From a game visit while currentWorld is 0, the end-of-game popup opens after 0.5 s
		// instead of the normal next action.
		if (enterState == RanchWindowEnterState.EnterFromIngame && ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.currentWorld == 0) {
			// End of game
			Invoke ("EndOfGameInvoke", 0.5f);
		} else {
			PopUpNextButtonAction ();
		}
	}

	public void EndOfGameInvoke ()
	{
		ELSingleton<EndOfGamePopUp>.Instance.ShowPopUp ();
	}

	public void PopUpNextButtonAction ()
	{
		ShowLevelSelectButton ();
		// Grants the unlocked world's configured price in coins, and Update then counts the label
		// up to the new total.
		ELSingleton<ApplicationSettings>.Instance.AddCoins (ELSingleton<ApplicationLiveXmlSettings>.Instance.levelConfigs [enterIndex].price);
		SetState (RanchWindowEnterState.Idle);
	}

	public void SetEnterSequence (RanchWindowEnterState state, int unlockIndex = 0)
	{
		// A negative index counts back from the number of visible worlds. That number is the run
		// of visible level configs from index 0 up to the first hidden one. Example: configs 0 to
		// 3 are visible and 4 is hidden, so the count is 4, and an index of -1 becomes 3.
		if (unlockIndex < 0 && state == RanchWindowEnterState.EnterFromIngame) {
			int visibleWorldsCount = 0;
			for (int i = 0; i < ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.worlds.Count; i++) {
				if (ELSingleton<ApplicationLiveXmlSettings>.Instance.levelConfigs [i].visible) {
					visibleWorldsCount++;
				} else {
					break;
				}
			}
			unlockIndex += visibleWorldsCount;
		}

		this.state = state;
		enterState = state;
		enterIndex = unlockIndex;
		// Panning stays disabled until SetState reaches Idle.
		panZoomView.activeTouch = false;

		// The character is hidden in the tutorial and on a game visit for index 0.
		bool showSara = state != RanchWindowEnterState.EnterFromMenuTutorial && (state != RanchWindowEnterState.EnterFromIngame || unlockIndex > 0);
		sara.SetActive (showSara);

		#region Button
		scoreButtonCoins = ELSingleton<ApplicationSettings>.Instance.GetCoins ();
		if (state == RanchWindowEnterState.EnterFromInvite) {
			scoreButtonUpdate = false;
			// The label starts at the total minus the invite reward. With counting off, Update
			// leaves it there.
			scoreButtonCoins -= ELSingleton<ApplicationLiveXmlSettings>.Instance.facebookInviteConfig.coins;
		} else {
			scoreButtonUpdate = true;
		}
		#endregion
	}

	void SetState (RanchWindowEnterState state)
	{
		this.state = state;
		switch (state) {
		case RanchWindowEnterState.ZoomInToWorld:
			Vector2 ranchItemPos = worldItems [enterIndex].GetComponent<RectTransform> ().localPosition;
			Vector2 rectSize = panZoomView.GetComponent<RectTransform> ().rect.size;
			// Converts the item's local position into normalized pan coordinates, with the origin
			// at the view's center. Example: in a 2000×1000 view, an item at (-500, 250) gives
			// (0.25, 0.75).
			Vector2 worldPos = new Vector2 ((ranchItemPos.x + (rectSize.x / 2)) / rectSize.x, (ranchItemPos.y + (rectSize.y / 2)) / rectSize.y);
			panZoomView.SetPanAndZoomPosition (1f, worldPos, 0.75f);
			// The unlock is scheduled for when the 0.75 s zoom ends.
			Invoke ("UnlockWorldInvoke", 0.75f);
			break;
		
		case RanchWindowEnterState.ZoomInToWheelItem:
			Vector2 wheelItemPos = wheelItems [enterIndex].GetComponent<RectTransform> ().localPosition;
			Vector2 wheelRectSize = panZoomView.GetComponent<RectTransform> ().rect.size;
			Vector2 wheelItemWorldPos = new Vector2 ((wheelItemPos.x + (wheelRectSize.x / 2)) / wheelRectSize.x, (wheelItemPos.y + (wheelRectSize.y / 2)) / wheelRectSize.y);
			panZoomView.SetPanAndZoomPosition (1f, wheelItemWorldPos, 0.75f);
			Invoke ("UnlockWheelItemInvoke", 0.75f);
			break;

		case RanchWindowEnterState.ZoomInToInviteItem:
			Vector2 inviteItemPos = creamShop.GetComponent<RectTransform> ().localPosition;
			Vector2 inviteRectSize = panZoomView.GetComponent<RectTransform> ().rect.size;
			Vector2 inviteItemWorldPos = new Vector2 ((inviteItemPos.x + (inviteRectSize.x / 2)) / inviteRectSize.x, (inviteItemPos.y + (inviteRectSize.y / 2)) / inviteRectSize.y);
			panZoomView.SetPanAndZoomPosition (1f, inviteItemWorldPos, 0.75f);
			Invoke ("UnlockInviteItemInvoke", 0.75f);
			break;
		
		case RanchWindowEnterState.ZoomInToWorldTutorial:
			// The tutorial uses a fixed target, zoom 1.5 at (0.45, 0). Step 2 appears 1 s after
			// the 0.75 s move ends.
			panZoomView.SetPanAndZoomPosition (1.5f, new Vector2 (0.45f, 0f), 0.75f);
			Invoke ("TutorialShow2Invoke", 1.75f);
			break;

		case RanchWindowEnterState.UnlockWorld:
			// This case schedules nothing. The state changes only when another method calls
			// SetState, for example PopUpNextButtonAction.
			worldItems [enterIndex].ShowConstructButton (enterIndex);
			break;
		
		case RanchWindowEnterState.UnlockWheelItem:
			// Wheel item 21 also turns on all sprinklers and starts the sequence of sprinkler 2 at
			// once.
			if (enterIndex == 21) {
				foreach (Sprinkler s in sprinklers) {
					s.gameObject.SetActive (true);
				}
				sprinklers [2].AnimationStart ();
			}

			wheelItems [enterIndex].Show ();
			// After 1.5 s the back button appears and panning returns.
			Invoke ("WheelItemCompleateInvoke", 1.5f);
			break;

		case RanchWindowEnterState.UnlockInviteItem:
			creamShop.SetTrigger ("Show");
			Invoke ("InviteItemCompleateInvoke", 1.5f);
			break;
			
		case RanchWindowEnterState.Idle:
			panZoomView.activeTouch = true;
			break;
		}
	}

	private void WheelItemCompleateInvoke ()
	{
		ShowBackButton ();
		SetState (RanchWindowEnterState.Idle);
	}

	private void InviteItemCompleateInvoke ()
	{
		WorldWinAction ();
		// The Vector2 scale becomes a Vector3 with z set to 0.
		ReleaseCoin (creamShop.transform.position, ELSingleton<ApplicationLiveXmlSettings>.Instance.facebookInviteConfig.coins, new Vector2 (1, 1));
		ShowBackButton ();
		SetState (RanchWindowEnterState.Idle);
	}

	public void TutorialShow5 ()
	{
		// Tutorial step 5 opens 2.25 s after this call, and the world popup follows 5.5 s after
		// that.
		Invoke ("TutorialShow5Invoke", 2.25f);
	}
	void TutorialShow5Invoke ()
	{
		ELSingleton<TutorialStep5>.Instance.ShowWindow ();
		Invoke ("PopUpInvoke", 5.5f);
	}

	void TutorialShow2Invoke ()
	{
		ELSingleton<TutorialStep2>.Instance.ShowWindow ();
	}

	#region Buttons

	public void ResetCoinButtons ()
	{
		for (int i = 0; i < worldItems.Length; i++) {
			worldItems [i].ResetCoinButton ();
		}
	}

	public void UpdateCoinButtons ()
	{
		for (int i = 0; i < worldItems.Length; i++) {
			// Skips worlds that have no entry in isWorldCoin when that array is shorter than
			// worldItems.
			if (i < ELSingleton<RanchManager>.Instance.isWorldCoin.Length) {
				if (ELSingleton<RanchManager>.Instance.isWorldCoin [i] && ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.worlds [i].completed) {
					worldItems [i].ShowCoinButton (i);
				}
			}
		}
	}

	public void WorldWinAction ()
	{
		coinsButtonContainer.SetTrigger ("Show"); 
		Invoke ("WorldWinHideCoinsInvoke", 2.0f);
	}

	public void WorldWinHideCoinsInvoke ()
	{
		coinsButtonContainer.SetTrigger ("Hide");
	}
	#endregion

	#region Coins

	public void ReleaseCoin (Vector3 aPosition, int aValue, Vector3 aScale)
	{
		Coin coin = Instantiate (coinPrefab, aPosition, transform.rotation, coins.transform);

		// The coin flies toward a point just offset from the score button's world position.
		Vector3 target = new Vector3 (scoreButton.transform.position.x + 0.62f, scoreButton.transform.position.y + 0.06f, 0);
		coin.target = target;
		coin.scale = aScale;
	}
	#endregion
}
