// Stand-in for the Unity engine: PlayerPrefs, kept as "key<TAB>value" lines in <persistentDataPath>/PlayerPrefs.txt.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class PlayerPrefs {
		static Dictionary<string, string> values;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		/// <summary>The values, read from the file on first use.</summary>
		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath)) {
							int tab = line.IndexOf('\t');
							if (tab >= 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return values;
			}
		}

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static int GetInt(string key) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : "";
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void Save() { Flush(); }

		/// <summary>Forgets the values in memory; the next use reads the file again.</summary>
		internal static void Reset() { values = null; }

		/// <summary>Writes the values to the file (the player calls it on quit).</summary>
		internal static void Flush() {
			if (values == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in values) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}
}
