// Stand-in for the Unity engine: Resources and TextAsset, read from the Resources folder beside the program.
using System;
using System.IO;

namespace UnityEngine {
	public class TextAsset : Object {
		public string text { get; private set; }
		internal TextAsset(string name, string text) { this.name = name; this.text = text; }
	}

	public static class Resources {
		/// <summary>The first file in Resources/ whose name without extension is path, as a TextAsset; null if none.</summary>
		public static Object Load(string path, Type type) {
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			string[] files = Directory.GetFiles(dir, name + ".*");
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
				if (Path.GetFileNameWithoutExtension(file) == name) return new TextAsset(name, File.ReadAllText(file));
			return null;
		}

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
	}
}
