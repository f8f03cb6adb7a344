// Stand-in for the engine (UnityEngine): PlayerPrefs, kept in <persistentDataPath>/PlayerPrefs.txt.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// Each value is an int or a float; a getter of the other type gives its default.
		static Dictionary<string, object> values;
		static string loadedFrom;

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values().TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Values().TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static bool HasKey(string key)
		{
			return Values().ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (Values().Remove(key))
			{
				// Deleting a key writes the file at once, where Unity waits for Save.
				Save();
			}
		}

		public static void Save()
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values())
			{
				string kind = pair.Value is int ? "i" : "f";
				string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				text.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			File.WriteAllText(FilePath(), text.ToString());
		}

		static void Set(string key, object value)
		{
			Values()[key] = value;
			// Every set rewrites the whole file at once; Unity keeps changes in memory until Save
			// or quitting.
			Save();
		}

		static string FilePath()
		{
			return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
		}

		// Loaded on first use, and again when persistentDataPath has changed.
		static Dictionary<string, object> Values()
		{
			string path = FilePath();
			if (values != null && loadedFrom == path)
			{
				return values;
			}
			values = new Dictionary<string, object>();
			loadedFrom = path;
			if (File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path))
				{
					string[] parts = line.Split('\t');
					if (parts.Length != 3)
					{
						continue;
					}
					string key = Unescape(parts[1]);
					string value = Unescape(parts[2]);
					if (parts[0] == "i")
					{
						values[key] = int.Parse(value, CultureInfo.InvariantCulture);
					}
					else if (parts[0] == "f")
					{
						values[key] = float.Parse(value, CultureInfo.InvariantCulture);
					}
				}
			}
			return values;
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					b.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
				}
				else
				{
					b.Append(s[i]);
				}
			}
			return b.ToString();
		}

		internal static void Reset()
		{
			values = null;
			loadedFrom = null;
		}
	}
}
