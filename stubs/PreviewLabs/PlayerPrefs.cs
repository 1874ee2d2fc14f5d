// Stand-in for PreviewLabs' PlayerPrefs, which no registry serves: keys kept in memory, written to
// one text file by Flush and read back by the next run. The file is
// ~/.local/share/warship-guns/playerprefs.txt, or the path in WARSHIP_PREFS.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace PreviewLabs {
	public static class PlayerPrefs {
		static string fileName = Environment.GetEnvironmentVariable("WARSHIP_PREFS") ??
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "warship-guns", "playerprefs.txt");
		static Dictionary<string, string> values;

		/// <summary>
		/// Points the store at another file, read on the next access; a new empty file gives an empty
		/// store (tests).
		/// </summary>
		public static void Open(string file) {
			fileName = file;
			values = null;
		}

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(fileName))
						foreach (string line in File.ReadAllLines(fileName)) {
							int i = line.IndexOf('=');
							if (i > 0)
								values[line.Substring(0, i)] = line.Substring(i + 1);
						}
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetLong(string key, long value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }

		public static int GetInt(string key) { return HasKey(key) ? int.Parse(Values[key], CultureInfo.InvariantCulture) : 0; }
		public static float GetFloat(string key) { return HasKey(key) ? float.Parse(Values[key], CultureInfo.InvariantCulture) : 0; }
		public static long GetLong(string key) { return HasKey(key) ? long.Parse(Values[key], CultureInfo.InvariantCulture) : 0; }

		public static void Flush() {
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values)
				lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(fileName, lines);
		}
	}
}
