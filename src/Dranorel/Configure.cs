using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;
using Dranorel.Utility;

namespace Dranorel
{
	/// <summary>
	/// The current profile's settings and saves: values by key that keep their type (int, float,
	/// bool, string, arrays as List of object). Set changes memory only; Flush writes the profile's
	/// Settings.json. A key the profile lacks is read from the shipped Settings.json. The store is
	/// loaded on first use for the current Apps.Paths.Public.
	/// </summary>
	public static class Configure
	{
		const string FileName = "Settings.json";

		static SortedList _prefs;
		static string _prefsFile;
		static SortedList _defaults;
		static string _defaultsFile;

		/// <summary>
		/// The profile's own values; a missing key gives null.
		/// </summary>
		public static SortedList Prefs
		{
			get
			{
				string file = ProfileFile;
				if (_prefs == null || _prefsFile != file)
				{
					_prefs = Read(file);
					_prefsFile = file;
				}
				return _prefs;
			}
		}

		static SortedList Defaults
		{
			get
			{
				string file = Apps.Paths.Private + FileName;
				if (_defaults == null || _defaultsFile != file)
				{
					_defaults = Read(file);
					_defaultsFile = file;
				}
				return _defaults;
			}
		}

		static string ProfileFile
		{
			get { return Apps.Paths.Public == null ? null : Path.Combine(Apps.Paths.Public, FileName); }
		}

		/// <summary>
		/// Starts the current profile's store from the shipped settings and writes it.
		/// </summary>
		public static void Bootstrap()
		{
			_prefs = Read(Apps.Paths.Private + FileName);
			_prefsFile = ProfileFile;
			Flush();
		}

		/// <summary>
		/// Forgets what was loaded, so the next use reads the files again.
		/// </summary>
		public static void Reload()
		{
			_prefs = null;
			_defaults = null;
		}

		public static void Flush()
		{
			string file = ProfileFile;
			if (file == null)
			{
				Debug.LogWarning("[Configure] No profile chosen, nothing saved");
				return;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			using (FileStream stream = File.Create(file))
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
			{
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in Prefs)
				{
					writer.WritePropertyName((string)entry.Key);
					Write(writer, entry.Value);
				}
				writer.WriteEndObject();
			}
		}

		public static void SetTutorialKey()
		{
			SetBool("Tutorial.Key", true);
		}

		/// <summary>
		/// Whether the shipped settings hold the key.
		/// </summary>
		public static bool hasConfig(string config)
		{
			return Defaults.ContainsKey(config);
		}

		public static bool HasKey(string key)
		{
			return Prefs.ContainsKey(key) || Defaults.ContainsKey(key);
		}

		public static object Get(string key, object defval = null)
		{
			object val = Prefs.ContainsKey(key) ? Prefs[key] : Defaults[key];
			return val ?? defval;
		}

		public static void Set(string key, object val)
		{
			Prefs[key] = val;
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defval)
		{
			object val = Get(key);
			return val == null ? defval : Convert.ToString(val, CultureInfo.InvariantCulture);
		}

		public static void SetString(string key, string val)
		{
			Set(key, val);
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defval)
		{
			object val = Get(key);
			return val == null ? defval : Convertor.ToInt(val);
		}

		public static void SetInt(string key, int val)
		{
			Set(key, val);
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defval)
		{
			object val = Get(key);
			return val == null ? defval : Convertor.ToFloat(val);
		}

		public static void SetFloat(string key, float val)
		{
			Set(key, val);
		}

		public static bool GetBool(string key)
		{
			return GetBool(key, false);
		}

		public static bool GetBool(string key, bool defval)
		{
			object val = Get(key);
			return val == null ? defval : Convert.ToBoolean(val, CultureInfo.InvariantCulture);
		}

		public static void SetBool(string key, bool val)
		{
			Set(key, val);
		}

		public static void SetArray<T>(string key, List<T> val)
		{
			List<object> items = new List<object>();
			foreach (T item in val)
			{
				items.Add(item);
			}
			Set(key, items);
		}

		/// <summary>
		/// Adds to the int under key and returns the new value.
		/// </summary>
		public static int Increase(string key, int val)
		{
			val += GetInt(key);
			SetInt(key, val);
			return val;
		}

		public static int Increase(string key)
		{
			return Increase(key, 1);
		}

		public static int Decrease(string key)
		{
			return Increase(key, -1);
		}

		/// <summary>
		/// A shipped value under the same key shows again after the profile's is deleted.
		/// </summary>
		public static void DeleteKey(string key)
		{
			Prefs.Remove(key);
		}

		public static void DeleteAll()
		{
			Prefs.Clear();
		}

		/// <summary>
		/// The full keys under prefix ("Log.X" finds "Log.X.Y") with their values, in key order.
		/// </summary>
		public static Dictionary<string, object> FindKeys(string prefix, Find.Condition.Is condition)
		{
			SortedList found = new SortedList(StringComparer.Ordinal);
			foreach (SortedList table in new SortedList[] { Defaults, Prefs })
			{
				foreach (DictionaryEntry entry in table)
				{
					string key = (string)entry.Key;
					if (key == prefix || key.StartsWith(prefix + ".", StringComparison.Ordinal))
					{
						found[key] = entry.Value;
					}
				}
			}
			Dictionary<string, object> result = new Dictionary<string, object>();
			foreach (DictionaryEntry entry in found)
			{
				result.Add((string)entry.Key, entry.Value);
			}
			return result;
		}

		static SortedList Read(string file)
		{
			SortedList table = new SortedList(StringComparer.Ordinal);
			if (file == null || !File.Exists(file))
			{
				return table;
			}
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
			{
				foreach (JsonProperty property in doc.RootElement.EnumerateObject())
				{
					table[property.Name] = Read(property.Value);
				}
			}
			return table;
		}

		/// <summary>
		/// A number with a point or an exponent is a float, any other an int.
		/// </summary>
		static object Read(JsonElement element)
		{
			switch (element.ValueKind)
			{
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			case JsonValueKind.Number:
				string raw = element.GetRawText();
				int i;
				if (raw.IndexOfAny(new char[] { '.', 'e', 'E' }) < 0 && int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
				{
					return i;
				}
				return float.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture);
			case JsonValueKind.Array:
				List<object> items = new List<object>();
				foreach (JsonElement item in element.EnumerateArray())
				{
					items.Add(Read(item));
				}
				return items;
			default:
				return null;
			}
		}

		static void Write(Utf8JsonWriter writer, object val)
		{
			if (val == null)
			{
				writer.WriteNullValue();
			}
			else if (val is bool)
			{
				writer.WriteBooleanValue((bool)val);
			}
			else if (val is string)
			{
				writer.WriteStringValue((string)val);
			}
			else if (val is float)
			{
				// Written with a point, so it reads back as a float even when whole.
				string raw = ((float)val).ToString("R", CultureInfo.InvariantCulture);
				writer.WriteRawValue(raw.IndexOfAny(new char[] { '.', 'E' }) < 0 ? raw + ".0" : raw);
			}
			else if (val is int)
			{
				writer.WriteNumberValue((int)val);
			}
			else
			{
				writer.WriteStartArray();
				foreach (object item in (IList)val)
				{
					Write(writer, item);
				}
				writer.WriteEndArray();
			}
		}
	}
}
