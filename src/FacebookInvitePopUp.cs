/*
 * Offers a coin prize for inviting friends or sharing on Facebook, and counts the successes.
 * ShowPopUp fills the localized texts, including the prize amount, and logs the tap. InviteButton
 * can start both an app invite and a share link, then closes the popup right away. Each callback
 * result that is neither cancelled nor an error counts once in SuccessAction, which grants the
 * coins and refreshes the menu button once the count reaches the configured friends total.
 */
using System;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class FacebookInvitePopUp : CommonPopUp<FacebookInvitePopUp> {
    public Text textTitle;
    public Text textLeft;
    public Text textRight;

    /// <summary>
    /// isAvailable is cleared by Awake, by AfterLoad and when the prize is granted. invitedCounter
    /// counts successful invites and shares since this object woke.
    /// </summary>
    public bool isAvailable;
    public int invitedCounter;

    private void Awake() {
        isAvailable = false;
        invitedCounter = 0;
    }

    public void AfterLoad() {
        isAvailable = false;
    }

    private void Update() {
        // Detect for Android back button
        if(Input.GetKeyDown(KeyCode.Escape)) {
            ExitButton();
        }
    }

    public void ShowPopUp() {
        textTitle.text = ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_MENU_INVITE_TITLE);
        textLeft.text = ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_MENU_INVITE_PRIZE_LEFT);
        // The localized right-hand text is a format string; its first placeholder receives the
        // configured prize coin amount.
        textRight.text = string.Format(ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_MENU_INVITE_PRIZE_RIGHT), ELSingleton<ApplicationLiveXmlSettings>.Instance.facebookInviteConfig.coins);

        base.ShowPopUp();
        ELSingleton<AnalyticsManager>.Instance.Event("facebookInvite", new Dictionary<string, object> { { "completion", "tapped"} });
    }

    public void InviteButton() {
        // Each dialog starts only when its URL setting is non-null. With both set, both dialogs
        // open and each successful result counts separately.
        if(ELSingleton<ApplicationLiveXmlSettings>.Instance.facebookInviteConfig.invite_url != null) {
            Uri inviteUrl = new Uri("https://fb.me/APP_LINK_ID");
            Uri inviteImage = new Uri("http://www.gamestudio.example/games/wordranch/facebook/WordRanch_FB_InviteImage.jpg");
            FB.Mobile.AppInvite(
                inviteUrl,
                inviteImage,
                AppInviteCallback
            );
        }
        if(ELSingleton<ApplicationLiveXmlSettings>.Instance.facebookInviteConfig.share_url != null) {
            FB.Mobile.ShareDialogMode = ShareDialogMode.NATIVE;
            Uri shareUrl = new Uri("https://fb.me/APP_LINK_ID");
            Uri shareImage = new Uri("http://www.gamestudio.example/games/wordranch/facebook/WordRanch_FB_InviteImage.jpg");
            FB.ShareLink(
                shareUrl,
                "Word Ranch",
                "Best game on the world...",
                shareImage,
                ShareCallback
            );
        }
        // Hides immediately; the callbacks arrive later and still run their success handling after
        // the popup has closed.
        HidePopUp();
    }

    private void ShareCallback(IShareResult result) {
        if(result.Cancelled || !String.IsNullOrEmpty(result.Error)) {
            Debug.Log("ShareLink Error: " + result.Error);
        } else {
            DebugWindow.StaticLog("ShareLink success!");
            SuccessAction();
        }
    }

    private void AppInviteCallback(IAppInviteResult result) {
        // A cancelled dialog or any error text counts as a failure and leaves invitedCounter
        // unchanged.
        if(result.Cancelled || !String.IsNullOrEmpty(result.Error)) {
            DebugWindow.StaticLog("AppInvite Error: " + result.Error);
        } else {
            DebugWindow.StaticLog("AppInvite success!");
            SuccessAction();
        }
    }

    void SuccessAction() {
        invitedCounter++;
        // For example, with friends set to 2, the first success only increments the counter, and
        // the second success reaches the total and grants the coins.
        if(invitedCounter >= ELSingleton<ApplicationLiveXmlSettings>.Instance.facebookInviteConfig.friends) {
            isAvailable = false;
            ELSingleton<ApplicationSettings>.Instance.AddCoins(ELSingleton<ApplicationLiveXmlSettings>.Instance.facebookInviteConfig.coins);
            ELSingleton<MainMenuController>.Instance.FacebookInviteButtonUpdate();
            ELSingleton<ApplicationController>.Instance.ShowRanchAfterInvite();
            ELSingleton<AnalyticsManager>.Instance.Event("facebookInvite", new Dictionary<string, object> { { "completion", "completed" } });
        }
    }

	public void ExitButton() {
		HidePopUp();
	}
}
