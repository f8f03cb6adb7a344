using UnityEngine;
using System.Collections.Generic;



/// <summary>
/// INSTRUCTIONS:
/// Add CacheCollection.Setup("drawer", 5);
/// 
/// Data Writting Example
/// CacheCollection.Write("player_name", "John", "drawer");
/// CacheCollection.Write("player_age", 12, "drawer");
/// CacheCollection.Write("length_of_store", 3.456, "drawer");
/// 
/// Data Reading Example
/// var name = CacheCollection.Read("player_name", "drawer");
/// var age = CacheCollection.Read("player_age", "drawer");
/// var store = CacheCollection.Read("length_of_store", "drawer");
/// </summary>
public class CacheCollection : MonoBehaviour {
	
	/// <summary>
	/// Keyed by config name; Setup adds an entry with its own CacheData.
	/// </summary>
	static Dictionary<string, CacheData> _cache = new Dictionary<string, CacheData>();
	public static Dictionary<string, int> Config = new Dictionary<string, int>();
	public CacheData Data;

	void Start ()
    {
	}

    public static object Read(string key, string config = "default")
    {
        // Keys are hashed with MD5 before use, so stored keys are not the caller's strings.
        key = Hashes.MD5(key);

        CacheData cache = null;
        if (_cache.TryGetValue(config, out cache))
        {
            return cache.Get(key);
        }

        return null;
    }

    /// <summary>
    /// Writes to an unknown config are silently dropped.
    /// </summary>
    public static void Write(string key, object value, string config = "default")
    {
        key = Hashes.MD5(key);

        CacheData cache = null;
        if (_cache.TryGetValue(config, out cache))
        {
            cache.Set(key, value);
        }
    }

	// TTL is time to live in seconds
	public static void Setup(string config, int ttl)
	{
		// A second Setup for the same name keeps the first TTL and only warns.
		if (!Config.ContainsKey(config))
        {
            Config.Add(config, ttl);
            CacheData data = new GameObject("Cache " + config).AddComponent<CacheData>();
            data.ConfigName = config;
            _cache.Add(config, data);
        }
        else
        {
            Debug.LogWarning("Config " + config + " already setup");
        }
	}

    void OnDestroy()
    {
        // Static data is shared by every instance, so destroying any one clears all configs and
        // cached entries.
        Config.Clear();
        _cache.Clear();
    }
}
