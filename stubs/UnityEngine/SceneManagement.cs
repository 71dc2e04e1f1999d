// Stand-in for the Unity engine: SceneManager (scenes are the builders registered with Player).
namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		/// <summary>Loads at the end of the current frame.</summary>
		public static void LoadScene(int sceneBuildIndex) { Engine.sceneToLoad = sceneBuildIndex; }
	}
}
