/*
 * Stores values in Configure under keys with prefix prepended. It also records in memory each
 * unprefixed key written through a setter or Increase, so that DeleteAll removes exactly those
 * keys. Keys that are only decreased, or that were written in Configure by other code, are not
 * recorded and survive DeleteAll. The record is a static list, so it starts empty each time the
 * program runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dranorel;
using Dranorel.Event;

namespace Dranorel {
	public static class Tmp {		
		public static string prefix = "ReadOnly.";
		
		/// <summary>
		/// Unprefixed keys in order of first write, with no duplicates thanks to the Contains
		/// check.
		/// </summary>
		private static List<string> _cachedKey = new List<string>();
		
		public static void Bootstrap() {
			
		}
		
		/// <summary>
		/// Only the key is kept; the Contains check is a linear scan of the list.
		/// </summary>
		private static void RememberKey(string key, object value) {
			if (!_cachedKey.Contains(key)) {
				_cachedKey.Add (key);
			}
		}
		
		
		public static bool hasConfig(string config) {
			return(Configure.hasConfig(config));
		}
		
		public static bool HasKey(string key) {
			return(Dranorel.Configure.HasKey(prefix+key));
		}	
			
		public static void Set(string key, object val) {
			Dranorel.Configure.Set(prefix+key,val);
			RememberKey(key,val);
		}
			
		public static object Get(string key, object defval=null) {
			return(Dranorel.Configure.Get(prefix+key,defval));
		}
			
		public static void SetString(string key, string val) {
			Dranorel.Configure.SetString(prefix+key,val);
			RememberKey(key,val);
		}
			
		public static void SetInt(string key, int val) {
			Dranorel.Configure.SetInt(prefix+key,val);
			RememberKey(key,val);
		}
			
		public static void SetFloat(string key, float val) {
			Dranorel.Configure.SetFloat(prefix+key,val);
			RememberKey(key,val);
		}

		public static void SetBool(string key, bool val) {
			Dranorel.Configure.SetBool(prefix+key,val);
			RememberKey(key,val);
		}
			
		public static string GetString(string key) {
			return (Dranorel.Configure.GetString(prefix+key));
		}
			
		public static string GetString(string key, string defaultval) {
			return (Dranorel.Configure.GetString(prefix+key,defaultval));
		}
			
		/// <summary>
		/// Does not record the key, so a key that is only ever decreased is not removed by
		/// DeleteAll.
		/// </summary>
		public static int Decrease(string key) {
			return(Dranorel.Configure.Decrease(prefix+key));
		}
		
		public static int Increase(string key) {	
			int val = Dranorel.Configure.Increase(prefix+key);
			RememberKey(key,val);
			return (val);
		}
			
		/// <summary>
		/// Ints are added through Configure. For floats the stored value plus val is stored and
		/// returned, e.g. 1.5 stored plus 2 gives 3.5. Other types come back unchanged, but the key
		/// is still recorded.
		/// </summary>
		public static object Increase(string key, object val) {
			string _key = prefix+key;
				
			if (val is int) {
				val = Dranorel.Configure.Increase(_key, (int)val);
			} else if (val is float) {
				// A missing key reads as 0, so adding 1.5 to an absent key stores 1.5.
				float _val = Dranorel.Configure.GetFloat(_key, 0f);
				_val = _val+((float)val);
				Dranorel.Configure.SetFloat(_key, _val);
				val = _val;
			}
					
			RememberKey(key,val);
			return(val);
		}
			
		public static int GetInt(string key) {
			return(Dranorel.Configure.GetInt(prefix+key));
		}
			
		public static int GetInt(string key, int defaultval) {
			return(Dranorel.Configure.GetInt(prefix+key,defaultval));
		}
			
		public static float GetFloat(string key) {
			return(Dranorel.Configure.GetFloat(prefix+key));
				
		}
			
		public static float GetFloat(string key, float defaultval) {
			return(Dranorel.Configure.GetFloat(prefix+key,defaultval));
		}
		
		public static bool GetBool(string key) {
			return(Dranorel.Configure.GetBool(prefix+key));
		}

		public static bool GetBool(string key, bool defaultval) {
			return(Dranorel.Configure.GetBool(prefix+key,defaultval));
		}
			
		public static void DeleteKey(string key) {
			// List.Remove returns false for an unrecorded key instead of throwing, so the
			// Configure key is deleted either way.
			_cachedKey.Remove(key);
			Dranorel.Configure.DeleteKey(prefix+key);
		}
			
		public static void DeleteAll() {
			// The list is copied first because DeleteKey removes entries from _cachedKey during
			// the loop, and enumerating the List itself while it changes would throw.
			string[] keys = _cachedKey.ToArray();
			foreach (string key in keys) {
				DeleteKey(key);
			}
		}
		
	}
	
	
}
