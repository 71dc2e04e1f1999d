/*
 * Per-user session, coin and push index values, cloned from defaults on load.
 */
using System;
using UnityEngine;

[Serializable]
public class CommonSettings {
	[HideInInspector]public int session;
	[HideInInspector]public int coins;
	[HideInInspector]public int localPushIndex;
}
