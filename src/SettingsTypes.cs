/// <summary>
/// Setting types for the game. IapManager compares deploymentEnviroment with Live to choose how
/// much purchase-failure detail to show.
/// </summary>
public enum DeploymentEnviroment
{
	Live = 0,
	Staging = 1,
	Development = 2,
	Fake = 3,
}

public enum GameVersion
{
	PaidNoAds = 0,
	FreeWithAds = 1,
}

public enum LevelType
{
	Normal = 0,
	Special = 1,
}

public struct RateItSettings
{
	public int firstShow;
	public int show;
	public int coins;
	public string iosAppId;
	public string androidAppId;
	public int buttonFirst;
	public int buttonNext;
}

public enum ShopVersion
{
	IOS = 0,
	GooglePlay = 1,
	Amazon = 2,
}
