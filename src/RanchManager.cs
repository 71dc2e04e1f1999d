/*
 * Runs a repeating coin harvest for 12 worlds. Once the live-settings timer has passed since
 * harvestTime, Update marks every world's coin as collectable, stops the timer and saves.
 * ConsumeWorldCoin pays that world's configured coins and restarts the timer only if it was
 * stopped, so the next harvest counts from the first collection. Nothing is granted until
 * ApplicationSettings.loadCompleated is true.
 */
using UnityEngine;

public class RanchManager : ELSingleton<RanchManager> 
{
	#region Properties [PUBLIC]

	private static int WORLD_NUM = 12;

	public bool   isHarvestTimeActive;
	public int    harvestTime;

	public bool[] isWorldCoin;

	#endregion

	#region MonoBehaviour

	void Awake()
	{
		isHarvestTimeActive = true;
		harvestTime = ApplicationSettings.GetEpochTime();

		isWorldCoin = new bool[WORLD_NUM];

		for (int i = 0; i < isWorldCoin.Length; i++) 
		{
			isWorldCoin[i] = false;
		}
	}

	void Update()
	{
		// Example: harvestTime 1000 and timer 600 make the coins appear once GetEpochTime returns
		// 1600 or more.
		if (ELSingleton<ApplicationSettings>.Instance.loadCompleated &&
			isHarvestTimeActive && 
			ApplicationSettings.GetEpochTime() >= harvestTime + ELSingleton<ApplicationLiveXmlSettings>.Instance.ranchCoinsSettings.timer)
		{
			isHarvestTimeActive = false;

			for (int i = 0; i < isWorldCoin.Length; i++) 
			{
				isWorldCoin[i] = true;
			}

			if (ELSingleton<RanchWindow>.Instance.isActiveAndEnabled) 
			{
				ELSingleton<RanchWindow>.Instance.UpdateCoinButtons();
			}

			ELSingleton<ApplicationSettings>.Instance.Save();
		}
	}

	#endregion

	#region Methods[PRIVATE]

	void SetHarvestTimeActive()
	{
		if (!isHarvestTimeActive)
		{
			isHarvestTimeActive = true;
			harvestTime = ApplicationSettings.GetEpochTime();
		}
	}

	public string GetHarvestTimeString()
	{
		if (isHarvestTimeActive) 
		{
			// Remaining time is timer minus (now minus harvestTime). With the values above and now
			// at 1250, this returns "350".
			return (ELSingleton<ApplicationLiveXmlSettings>.Instance.ranchCoinsSettings.timer - 
			        ApplicationSettings.GetEpochTime() + harvestTime).ToString();
		}
		else
		{
			return "0";
		}
	}

	public void SetWorldCoin(int aWorldIndex)
	{
		// Out-of-range indexes change nothing, but the settings are saved anyway.
		if (aWorldIndex >= 0 && aWorldIndex < isWorldCoin.Length)
		{
			isWorldCoin[aWorldIndex] = true;
		}

		ELSingleton<ApplicationSettings>.Instance.Save();
	}

	public void ConsumeWorldCoin(int aWorldIndex)
	{
		if (aWorldIndex >= 0 && aWorldIndex < isWorldCoin.Length)
		{
			isWorldCoin[aWorldIndex] = false;

			// Coins are added only when the live settings list an entry for this index; otherwise
			// the coin is cleared with no payout.
			if (aWorldIndex < ELSingleton<ApplicationLiveXmlSettings>.Instance.ranchCoinsSettings.world.Count) 
			{
				ELSingleton<ApplicationSettings>.Instance.AddCoins(ELSingleton<ApplicationLiveXmlSettings>.Instance.ranchCoinsSettings.world[aWorldIndex].coins);
			}
		}

		SetHarvestTimeActive();

		ELSingleton<ApplicationSettings>.Instance.Save();
	}

	#endregion
}
