using UnityEngine;
using Facebook.Unity;

public class FacebookManager : MonoBehaviour 
{
	#region MonoBehaviour

	/// <summary>
	/// FB.Init must run only once per process. A later Awake, such as after a scene reload, only
	/// logs an app activation.
	/// </summary>
	void Awake()
	{
		if (!FB.IsInitialized) 
		{
			// Initialize the Facebook SDK
			FB.Init(InitCallback, OnHideUnity);
		} 
		else 
		{
			// Already initialized, signal an app activation App Event
			FB.ActivateApp();
		}
	}

	#endregion

	#region Methods

	private void InitCallback()
	{
		if (FB.IsInitialized) 
		{
			// Signal an app activation App Event
			FB.ActivateApp();
			Debug.Log("FB.LogAppEvent Facebook Started");
			FB.LogAppEvent("Facebook Started");
		} 
		else 
		{
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}
	
	/// <summary>
	/// While the SDK's own UI covers the game, timeScale 0 freezes time-scaled gameplay. A value of
	/// 1 restores normal speed.
	/// </summary>
	private void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown) 
		{
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		}
		else 
		{
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}

	#endregion
}
