/*
 * Stores values in Configure under keys with prefix prepended. After each write through Set, the
 * typed setters or Increase, it broadcasts NewLogUpdate with the unprefixed key and the value. The
 * getters, Decrease, DeleteKey, DeleteAll and the CompareGreater methods send no event.
 */
using UnityEngine;
using Dranorel;
using Dranorel.Event;


namespace Dranorel {
	public class Log {
	
		/// <summary>
		/// Public and mutable, so changing it redirects every later call to a different key set;
		/// DeleteAll trims its trailing dot before searching.
		/// </summary>
		public static string prefix = "Log.";
		
		/// <summary>
		/// Unlike the key methods, the config name is passed on without the prefix.
		/// </summary>
		public static bool hasConfig(string config) {
			return(Configure.hasConfig(config));
		}
		
		public static bool HasKey(string key) {
			return(Dranorel.Configure.HasKey(prefix+key));
		}	
			
		public static void Set(string key, object val) {
			Dranorel.Configure.Set(prefix+key,val);
			EventDispatch(key,val);
		}
		
		/// <summary>
		/// Broadcasts an empty key and a null value, so listeners get no specific entry to read.
		/// </summary>
		public static void EventDispatch() {
			NamedDispatcher<string, object>.Broadcast(Name.NewLogUpdate,"",null);
		}
		
		public static void EventDispatch(string key, object value) {
			NamedDispatcher<string, object>.Broadcast(Name.NewLogUpdate,key,value);
		}
			
		public static object Get(string key, object defval=null) {
			return(Dranorel.Configure.Get(prefix+key,defval));
		}
			
		public static void SetString(string key, string val) {
			Dranorel.Configure.SetString(prefix+key,val);
			EventDispatch(key,val);
		}
			
		public static void SetInt(string key, int val) {
			Dranorel.Configure.SetInt(prefix+key,val);
			EventDispatch(key,val);
		}
			
		public static void SetFloat(string key, float val) {
			Dranorel.Configure.SetFloat(prefix+key,val);
			EventDispatch(key,val);
		}

		public static void SetBool(string key, bool val) {
			Dranorel.Configure.SetBool(prefix+key,val);
			EventDispatch(key,val);
		}
			
		public static string GetString(string key) {
			return (Dranorel.Configure.GetString(prefix+key));
		}
			
		public static string GetString(string key, string defaultval) {
			return (Dranorel.Configure.GetString(prefix+key,defaultval));
		}
			
		public static int Decrease(string key) {
			return(Dranorel.Configure.Decrease(prefix+key));
		}
			
		public static int Increase(string key) {	
			int val = Dranorel.Configure.Increase(prefix+key);
			EventDispatch(key,val);
			return (val);
		}
		
		public static int Increase(string key, int val) {
			
			// val is overwritten with what Configure.Increase returns, and that result, not the
			// amount passed in, is both broadcast and returned.
			val = Dranorel.Configure.Increase(prefix+key, val);
			EventDispatch(key,val);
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
			Dranorel.Configure.DeleteKey(prefix+key);
		}
			
		/// <summary>
		/// Deletes the prefixed log keys only.
		/// </summary>
		public static void DeleteAll() {
			// Searches Configure for "Log", without the dot, with an EqualTo condition and deletes
			// each key in the returned dictionary; no update event follows.
			foreach (string key in Dranorel.Configure.FindKeys(prefix.TrimEnd('.'), Find.Condition.Is.EqualTo).Keys) {
				Dranorel.Configure.DeleteKey(key);
			}
		}
		
		/// <summary>
		/// Keeps a running maximum: a missing key is seeded with currentInt, and an existing one is
		/// overwritten only when currentInt is strictly greater. With 7 stored, 5 returns 7 and
		/// leaves it, while 9 stores and returns 9. No event is broadcast.
		/// </summary>
		public static int CompareGreaterInt(string key, int currentInt) {
			string _key = prefix+key;
			if (!Dranorel.Configure.HasKey(_key)) {
				Dranorel.Configure.SetInt(_key, currentInt);
				return(currentInt);
			} else {
				int _inLog = Dranorel.Configure.GetInt(_key);
				if (currentInt > _inLog) {
					Dranorel.Configure.SetInt(_key, currentInt);
					return(currentInt);
				}
				return(_inLog);			
			}
		}
		
		/// <summary>
		/// Same rule for floats; on a tie the stored value is returned and nothing is written.
		/// </summary>
		public static float CompareGreaterFloat(string key, float currentFloat) {
			string _key = prefix+key;
			if (!Dranorel.Configure.HasKey(_key)) {
				Dranorel.Configure.SetFloat(_key, currentFloat);
				return(currentFloat);
			} else {
				float _inLog = Dranorel.Configure.GetFloat(_key);
				if (currentFloat > _inLog) {
					Dranorel.Configure.SetFloat(_key, currentFloat);
					return(currentFloat);
				} 
				return(_inLog);
			}
		}
		
		
		
	}
}
