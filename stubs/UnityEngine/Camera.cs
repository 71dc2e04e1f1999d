// Stand-in for the Unity engine: Camera and Canvas. One screen pixel is one world unit.
namespace UnityEngine {
	public class Camera : Behaviour {
		static Camera fallback;
		/// <summary>The first Camera in the scene, or a default one kept out of the scene.</summary>
		public static Camera main {
			get {
				Camera found = Object.FindObjectOfType<Camera>();
				if (found != null) return found;
				if (fallback == null) fallback = Player.Prefab("Main Camera").AddComponent<Camera>();
				return fallback;
			}
		}
		public float farClipPlane = 1000;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public Vector3 ScreenToWorldPoint(Vector3 position) => position;
	}

	public class Canvas : Behaviour {
		public float scaleFactor = 1;
	}
}
