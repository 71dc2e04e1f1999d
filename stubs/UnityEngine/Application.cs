// Stand-in for the Unity engine: Debug, Application, RuntimePlatform, SystemInfo and Screen.
using System;

namespace UnityEngine {
	/// <summary>Each message is one line on standard output (Console.Out as it is at the call).</summary>
	public static class Debug {
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogWarning(object message) { Console.Out.WriteLine(message); }
	}

	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android, LinuxPlayer }

	/// <summary>A desktop player with a mouse and no touches; the player sets version and persistentDataPath.</summary>
	public static class Application {
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static string version { get; set; } = "1.0";
		public static string persistentDataPath { get; set; } = ".";
		public static string identifier => "com.example.wordgame";
		public static int targetFrameRate { get; set; }
		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
		public static void Quit() { Console.Out.WriteLine("Application.Quit"); }
	}

	public static class SystemInfo {
		public static string operatingSystem => "Linux 6.1";
	}

	public static class Screen {
		public static int width => 1080;
		public static int height => 1920;
	}
}
