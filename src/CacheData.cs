/*
 * Holds key/value pairs that expire after a lifetime in seconds, which the Start coroutine counts
 * down once a second. Set reads the lifetime from CacheCollection.Config by ConfigName and
 * restarts a key's countdown. Remove only marks a key: Get hides it at once, and the next tick
 * deletes it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class CacheData : MonoBehaviour
{
	public string ConfigName;
	public bool TimeBase;
	private int _ttl = 0;
	private Dictionary<string,object> _data = new Dictionary<string, object>();
	private Dictionary<string,int> _runningList = new Dictionary<string,int>();
	private List<string> _expiringList = new List<string>();
	private List<string> _keys = new List<string>();

	private bool _running = true;

	public object Get (string key){
		if (_expiringList.Contains(key)) {
			return null;
		}

		object d;
		if (_data.TryGetValue(key, out d)){
			return d;
		}
		return null;
	}

	public void Remove (string key){
		if (!_expiringList.Contains(key)) {
			_expiringList.Add(key);
		}

		if (_keys.Count == 0) {
			_running = false;
		}
	}

	public void Set (string key, object value){
		if (_ttl == 0) {
			_ttl = CacheCollection.Config[ConfigName];
		}
		_expiringList.Remove(key);

		if (_keys.Contains(key)) {
			_data[key] = value;
			_runningList[key] = _ttl;
		} else {
			_keys.Add(key);
			_data.Add(key, value);
			_runningList.Add(key, _ttl);
		}

		_running = true;

	}

	private IEnumerator Start (){
		while (_running) {
			yield return new WaitForSeconds(1);

			// The keys are copied because entries are removed from _keys inside the loop.
			var keyList = new string[_keys.Count];
			_keys.CopyTo(keyList);
			for (int i=0; i<keyList.Length; i++) {
				var key = keyList[i];

				if (_expiringList.Contains(key)){
					_keys.Remove(key);
					_runningList.Remove(key);
					_data.Remove(key);
					_expiringList.Remove(key);
				} else {
					// A lifetime of 3 counts down 2, 1, 0, and the entry is deleted on the third
					// tick after Set.
					_runningList[key]--;
					if (_runningList[key] == 0) {
						_keys.Remove(key);
						_runningList.Remove(key);
						_data.Remove(key);
						if (_expiringList.Contains(key)){
							_expiringList.Remove(key);
						}
					}
				}
			}
		}
	}
}
