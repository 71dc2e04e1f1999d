/*
 * Runs a once-per-period reward game with three doors. ShowPopUp opens only when the configured
 * delay has passed since lastShow. It puts one random prize from each of the first three tiers on
 * the doors, then rolls a weighted tier and fixes the payout before the player chooses. A chain of
 * Invoke calls opens, closes and shuffles the doors and at its end sets doorActive, which gates
 * the three door buttons. The first door tapped reveals the payout that was already rolled, and
 * DoorAction credits it and clears doorActive.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class DailyRewardPopUp : CommonPopUp<DailyRewardPopUp> {
    /// <summary>
    /// Drives the shuffle animation of the whole door group, while doorA to doorC play each door's
    /// own open and close triggers.
    /// </summary>
    public Animator doors;

    public Animator doorA;
    public Animator doorB;
    public Animator doorC;

    public Image doorImageA;
    public Image doorImageB;
    public Image doorImageC;

    public Sprite doorSpriteA;
    public Sprite doorSpriteB;
    public Sprite doorSpriteC;

    public Text messageTextA;
    public Text messageTextB;
    public Animator messageA;
    public Animator messageB;

    public ParticleSystem sparkleA;
    public ParticleSystem sparkleB;
    public ParticleSystem sparkleC;
    public ParticleSystem flashA;
    public ParticleSystem flashB;
    public ParticleSystem flashC;
    public Text valueA;
    public Text valueB;
    public Text valueC;

    public AudioClip shufleAudio;
    public AudioClip tadaAudio;

    /// <summary>
    /// True only from the end of the shuffle (AnimationShowMessageA) until the first door tap;
    /// while it is false, the door buttons do nothing.
    /// </summary>
    private bool doorActive;

    /// <summary>
    /// Both are set by ShowPopUp before any door can be tapped, so a tapped door only reveals an
    /// outcome that was already chosen.
    /// </summary>
    private int currentTier;
    private int currentCoins;

    [HideInInspector]
    public int lastShow;

    private void Awake() {
        // Seeds lastShow with the current time. Unless it is replaced before ShowPopUp runs, the
        // popup stays closed until the delay has passed after this object wakes.
        lastShow = ApplicationSettings.GetEpochTime();
    }

    private void Update() {
        // Detect for Android back button
        if(Input.GetKeyDown(KeyCode.Escape)) {
            ExitButton();
        }
    }

    public void ShowPopUp() {
        // Nothing happens, not even the base show, until more than the delay has elapsed since
        // lastShow, measured in the units GetEpochTime returns.
        if(ApplicationSettings.GetEpochTime() > lastShow + ELSingleton<ApplicationLiveXmlSettings>.Instance.dailyRewardSettings.delay) {
            base.ShowPopUp();

            messageTextA.text = ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_MENU_DAILY_REWARD_START);
            messageTextB.text = ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_MENU_DAILY_REWARD_END);

            // Starts the animation chain with doors opening at 1.0, 1.1 and 1.2 s.
            // AnimationOpenDoorsA then queues the closes, which queue the shuffle, which queues
            // the message that enables the doors.
            Invoke("AnimationOpenDoorsA", 1.0f);
            Invoke("AnimationOpenDoorsB", 1.1f);
            Invoke("AnimationOpenDoorsC", 1.2f);
            doorActive = false;

            // Restores each door's own image, since a tapped door had its image swapped to the
            // winning tier's sprite in an earlier round.
            doorImageA.sprite = doorSpriteA;
            doorImageB.sprite = doorSpriteB;
            doorImageC.sprite = doorSpriteC;

            // Each open door shows a random prize from its own tier. The indices are kept so that
            // the winning tier pays exactly the prize its door showed.
            int prizeIndex0 = UnityEngine.Random.Range(0, ELSingleton<ApplicationLiveXmlSettings>.Instance.dailyRewardSettings.tiers[0].prizes.Count);
            int prizeIndex1 = UnityEngine.Random.Range(0, ELSingleton<ApplicationLiveXmlSettings>.Instance.dailyRewardSettings.tiers[1].prizes.Count);
            int prizeIndex2 = UnityEngine.Random.Range(0, ELSingleton<ApplicationLiveXmlSettings>.Instance.dailyRewardSettings.tiers[2].prizes.Count);

            valueA.text = "" + ELSingleton<ApplicationLiveXmlSettings>.Instance.dailyRewardSettings.tiers[0].prizes[prizeIndex0].coins;
            valueB.text = "" + ELSingleton<ApplicationLiveXmlSettings>.Instance.dailyRewardSettings.tiers[1].prizes[prizeIndex1].coins;
            valueC.text = "" + ELSingleton<ApplicationLiveXmlSettings>.Instance.dailyRewardSettings.tiers[2].prizes[prizeIndex2].coins;

            // Weighted tier roll: sum every tier's weight, draw in [0, sum), and walk the tiers
            // subtracting weights until the draw falls below one. With weights 60, 30 and 10, a
            // draw of 75 passes tier 0 (75 - 60 = 15) and stops at tier 1 because 15 < 30.
            int chance = 0;
            for(int i=0; i < ELSingleton<ApplicationLiveXmlSettings>.Instance.dailyRewardSettings.tiers.Count; i++) {
                chance += ELSingleton<ApplicationLiveXmlSettings>.Instance.dailyRewardSettings.tiers[i].chanse;
            }
            chance = UnityEngine.Random.Range(0, chance);
            for(int i=0; i < ELSingleton<ApplicationLiveXmlSettings>.Instance.dailyRewardSettings.tiers.Count; i++) {
                if(chance < ELSingleton<ApplicationLiveXmlSettings>.Instance.dailyRewardSettings.tiers[i].chanse) {
                    currentTier = i;
                    break;
                } else {
                    chance -= ELSingleton<ApplicationLiveXmlSettings>.Instance.dailyRewardSettings.tiers[i].chanse;
                }
            }
            int chosenPrizeIndex = currentTier == 0 ? prizeIndex0 : currentTier == 1 ? prizeIndex1 : prizeIndex2;
            currentCoins = ELSingleton<ApplicationLiveXmlSettings>.Instance.dailyRewardSettings.tiers[currentTier].prizes[chosenPrizeIndex].coins;

            // lastShow is stamped and the settings are saved as soon as the popup opens, so
            // leaving before tapping a door still uses up the period.
            lastShow = ApplicationSettings.GetEpochTime();
            ELSingleton<ApplicationSettings>.Instance.Save();
        }
    }

    public void ExitButton() {
        ELSingleton<ApplicationController>.Instance.RegisterForNotif();
        // Cancels every pending Invoke on this component, so exiting mid-animation stops the chain
        // before it can set doorActive.
        CancelInvoke();
        HidePopUp();
    }

    public void AnimationOpenDoorsA() {
        doorA.SetTrigger("Open");
        // Only door A's open step queues the closes, 2.0 to 2.2 s later, so they trail the
        // staggered opens with the same spacing.
        Invoke("AnimationCloseDoorsA", 2.0f);
        Invoke("AnimationCloseDoorsB", 2.1f);
        Invoke("AnimationCloseDoorsC", 2.2f);
    }
    public void AnimationOpenDoorsB() {
        doorB.SetTrigger("Open");
    }
    public void AnimationOpenDoorsC() {
        doorC.SetTrigger("Open");
    }

    public void AnimationCloseDoorsA() {
        doorA.SetTrigger("Close");
        // Only door A's close queues the shuffle, 1.2 s later, and the shuffle waits 1.8 s more.
        // Doors therefore open at 1.0 s, close at 3.0 s, shuffle at 4.2 s and become tappable at
        // 6.0 s after ShowPopUp.
        Invoke("AnimationShuffle", 1.2f);
    }
    public void AnimationCloseDoorsB() {
        doorB.SetTrigger("Close");
    }
    public void AnimationCloseDoorsC() {
        doorC.SetTrigger("Close");
    }

    public void AnimationShuffle() {
        ELSingleton<AudioManager>.Instance.PlaySfx(shufleAudio);
        doors.SetTrigger("Shuffle");
        Invoke("AnimationShowMessageA", 1.8f);
    }

    public void AnimationShowMessageA() {
        messageA.SetTrigger("Show");
        doorActive = true;
    }

    public void AnimationShowMessageB() {
        messageA.gameObject.SetActive(false);
        messageB.SetTrigger("Show");
    }

    /// <summary>
    /// The same steps run for each door: open it, sparkle, write the payout on it, flash after 0.25
    /// s, release a coin after 1 s, swap its image to the winning tier's sprite, then call
    /// DoorAction.
    /// </summary>
    public void DoorAButton() {
        if(doorActive) {
            doorA.SetTrigger("Open");
            sparkleA.Emit(1);
            sparkleA.Play();
            valueA.text = "" + currentCoins;
            Invoke("DoorAFlash", 0.25f);
            Invoke("DoorACoin", 1.0f);

            doorImageA.sprite = currentTier == 0 ? doorSpriteA : currentTier == 1 ? doorSpriteB : doorSpriteC;
            DoorAction();
        }
    }
    public void DoorAFlash() {
        flashA.Emit(1);
        flashA.Play();
    }
    public void DoorACoin() {
        // Passes ReleaseCoin a point 0.6 units to the right of door A, along with the door's local
        // scale.
        ELSingleton<MainMenuController>.Instance.ReleaseCoin(doorA.transform.position + new Vector3(0.6f, 0.0f, 0.0f), 1, doorA.transform.localScale);
    }

    public void DoorBButton() {
        if (doorActive) {
            doorB.SetTrigger("Open");
            sparkleB.Emit(1);
            sparkleB.Play();
            valueB.text = "" + currentCoins;
            Invoke("DoorBFlash", 0.25f);
            Invoke("DoorBCoin", 1.0f);

            doorImageB.sprite = currentTier == 0 ? doorSpriteA : currentTier == 1 ? doorSpriteB : doorSpriteC;
            DoorAction();
        }
    }
    public void DoorBFlash() {
        flashB.Emit(1);
        flashB.Play();
    }
    public void DoorBCoin() {
        ELSingleton<MainMenuController>.Instance.ReleaseCoin(doorB.transform.position + new Vector3(0.6f, 0.0f, 0.0f), 1, doorB.transform.localScale);
    }

    public void DoorCButton() {
        if (doorActive) {
            doorC.SetTrigger("Open");
            sparkleC.Emit(1);
            sparkleC.Play();
            valueC.text = "" + currentCoins;
            Invoke("DoorCFlash", 0.25f);
            Invoke("DoorCCoin", 1.0f);

            doorImageC.sprite = currentTier == 0 ? doorSpriteA : currentTier == 1 ? doorSpriteB : doorSpriteC;
            DoorAction();
        }
    }
    public void DoorCFlash() {
        flashC.Emit(1);
        flashC.Play();
    }
    public void DoorCCoin() {
        ELSingleton<MainMenuController>.Instance.ReleaseCoin(doorC.transform.position + new Vector3(0.6f, 0.0f, 0.0f), 1, doorC.transform.localScale);
    }

    public void DoorAction() {
        AnimationShowMessageB();
        // Cleared before crediting, so no other door can pay in this round; only the next shuffle
        // sets it again.
        doorActive = false;
        ELSingleton<ApplicationSettings>.Instance.AddCoins(currentCoins);
        if(tadaAudio) ELSingleton<AudioManager>.Instance.PlaySfx(tadaAudio);
        ELSingleton<AnalyticsManager>.Instance.Event("dailyRewardEarnings", new Dictionary<string, object> { { "value", currentCoins + " coins" } });
    }
}
