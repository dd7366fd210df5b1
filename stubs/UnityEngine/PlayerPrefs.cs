// Stand-in for Unity's PlayerPrefs, kept in a file so that values survive a restart: one
// "key<TAB>value" a line. Its place is the setting UNITY_PLAYERPREFS (an environment variable);
// by default unity-playerprefs.txt in the user's local application data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-playerprefs.txt");

		static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
			? File.ReadAllLines(FilePath).Select(l => l.Split('\t', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static int GetInt(string key, int defaultValue = 0) =>
			Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;

		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString();
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
		}
	}
}
