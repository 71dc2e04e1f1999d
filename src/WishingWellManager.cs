/*
 * Tracks progress through a list of configured wishing well stages. index selects the current
 * stage, AddPoints fills pointsCurrent toward that stage's points, and Check clamps the index,
 * caps the points and sets isFull. Claim pays out a full stage's coins and reward, moves to the
 * next stage and saves. IsItemCompleted and LastCompleatedItemIndex look only at stages before
 * index, which count as claimed.
 */
using UnityEngine;
using System.Collections.Generic;

public class WishingWellManager : ELSingleton<WishingWellManager> {
    public bool isAvailable;
    public int index;
    public int pointsCurrent;
    public int pointsMax;
    public bool isFull;
    public bool isFirstFull;

    private void Awake() {
        isAvailable = false;
        index = 0;
        pointsCurrent = 0;
        pointsMax = 0;
        isFull = false;
        isFirstFull = false;
    }

    public void Check() {
        // Clamps index into 0 to Count - 1, which requires at least one configured stage. Past the
        // end, the last stage repeats: with 4 stages, index 4 becomes 3.
        if(index < 0) {
            index = 0;
        } else if(index >= ELSingleton<ApplicationLiveXmlSettings>.Instance.wishingWellConfigs.Count) {
            index = ELSingleton<ApplicationLiveXmlSettings>.Instance.wishingWellConfigs.Count - 1;
        }
        pointsMax = ELSingleton<ApplicationLiveXmlSettings>.Instance.wishingWellConfigs[index].points;
        // For example, with stage points 50 and current 45, AddPoints(10) gives 55, which is
        // capped to 50 and marked full. Check only ever sets isFull; Claim is what clears it.
        if(pointsCurrent >= pointsMax) {
            pointsCurrent = pointsMax;
            isFull = true;
        }
    }

    public void AddPoints(int aPoints) {
        pointsCurrent += aPoints;
        Check();
        ELSingleton<ApplicationSettings>.Instance.Save();
    }

    public void Claim(string aLevelName) {
        // Does nothing unless the current stage is full.
        if(isFull) {
            if(ELSingleton<ApplicationLiveXmlSettings>.Instance.wishingWellConfigs[index].coins > 0 || ELSingleton<ApplicationLiveXmlSettings>.Instance.wishingWellConfigs[index].reward > -1) {
                ELSingleton<AnalyticsManager>.Instance.Event("wishingWell", new Dictionary<string, object> { { "location", aLevelName } });
            }
            if(ELSingleton<ApplicationLiveXmlSettings>.Instance.wishingWellConfigs[index].coins > 0) {
                ELSingleton<GameController>.Instance.AddCoins(ELSingleton<ApplicationLiveXmlSettings>.Instance.wishingWellConfigs[index].coins, false, false);
                ELSingleton<GameController>.Instance.ReleaseCoin(false, ELSingleton<GameController>.Instance.transform.position, ELSingleton<ApplicationLiveXmlSettings>.Instance.wishingWellConfigs[index].coins, new Vector3(1.0f, 1.0f, 1.0f));
                ELSingleton<AnalyticsManager>.Instance.Event("wishingWellRewards", new Dictionary<string, object> { { "wishingWellRewards", aLevelName + " - coins" } });
            }
            // A reward of -1 means the stage has no reward item; any other value shows the ranch.
            if(ELSingleton<ApplicationLiveXmlSettings>.Instance.wishingWellConfigs[index].reward > -1) {
                ELSingleton<FyberManager>.Instance.IsInterstitialShowLocked = true;
                ELSingleton<ApplicationController>.Instance.ShowRanchAfterGameWheel();
                ELSingleton<AnalyticsManager>.Instance.Event("wishingWellRewards", new Dictionary<string, object> { { "wishingWellRewards", aLevelName + " - reward" } });
            }
            // Advancing resets the points, and Check then loads the new stage's maximum before the
            // well view refreshes and the settings save.
            index++;
            pointsCurrent = 0;
            pointsMax = 0;
            isFull = false;
            Check();
            ELSingleton<GameController>.Instance.wishingWell.CheckFull();
            ELSingleton<ApplicationSettings>.Instance.Save();
        }
    }

    public bool IsItemCompleted(int key) {
        for(int i=0; i<index; i++) {
            if(ELSingleton<ApplicationLiveXmlSettings>.Instance.wishingWellConfigs[i].reward == key) return true;
        }
        return false;
    }
    
    public int LastCompleatedItemIndex() {
        int result = 0;
        for(int i=0; i < index; i++) {
            // Ends with the reward of the latest claimed stage that had one, or 0 if none did.
            if(ELSingleton<ApplicationLiveXmlSettings>.Instance.wishingWellConfigs[i].reward > -1)
                result = ELSingleton<ApplicationLiveXmlSettings>.Instance.wishingWellConfigs[i].reward;
        }
        return result;
    }
}
