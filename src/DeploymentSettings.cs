/*
 * Per-environment switches for config sources, cheats, debug output and level tracking;
 * ApplicationSettings picks one.
 */
using System;
using UnityEngine;

[Serializable]
public class DeploymentSettings {
	public string levelConfigDocId;
	public string configURL;
	public bool downloadConfigs;
	public bool enableCheats;
	public bool debug;
	public bool debugWindow;
	public bool buildInfo;
	public bool trackLevelProgress;
}
