/*
 * Keeps a static map from string keys to callbacks. UListener appends to a key's delegate, so a
 * handler added twice runs twice. NBroadcast runs a key's delegate, does nothing for a key with no
 * handlers and logs a warning for an unknown key.
 */
using UnityEngine;
using System.Collections.Generic;
using Dranorel;
using Dranorel.Utility;

public class NativeDispatcher : UnitySingletonPersistent<NativeDispatcher> {
	public static Dictionary<string, Callback> Events = new Dictionary<string, Callback>();

	public static void RateUs ()
	{
    
	}

	public static void UBroadcast (string string1, string string2)
	{
    
	}

	public static void UListener (string key, Callback cb)
	{
		if (!Events.ContainsKey(key)) {
			Events.Add(key, null);
		}
		
		var _cb = Events[key];
		_cb += cb;
		Events[key] = _cb;
	}
	
	public void NBroadcast(string enc_string) {
		Callback cb;
		if (Events.TryGetValue(enc_string, out cb)){
			if (cb != null) {
				cb();
			}
		} else {
			Debug.LogWarning("Key " + enc_string + " not found.");
		}
	}
}
