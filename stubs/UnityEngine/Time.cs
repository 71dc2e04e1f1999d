// Stand-in for the Unity engine: Time, simulated at 1/60 s a frame.
namespace UnityEngine {
	public static class Time {
		internal const double Frame = 1.0 / 60;
		internal static double now, unscaled, levelLoad;

		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float realtimeSinceStartup => (float)unscaled;
		public static float timeSinceLevelLoad => (float)(now - levelLoad);
	}
}
