/*
 * Keeps one instantiated room icon per name, with its UISprite components including inactive ones,
 * in static dictionaries. AddIcon also makes that name current, so Sprites returns the sprites of
 * the last requested icon. Flush destroys every cached icon and drops both dictionaries, and
 * AddIcon recreates them on its next call.
 */
using UnityEngine;
using System.Collections.Generic;
using Dranorel;

[HideInInspector]
public class MenuIconCaching : Object
{
    public static Dictionary<string, UISprite[]> SpriteCache = new Dictionary<string, UISprite[]>();
    private static Dictionary<string, GameObject> Cache = new Dictionary<string, GameObject>();
    private static string _iconName;

    public static UISprite[] Sprites
    {
        get { return SpriteCache[_iconName]; }
    }

    public static GameObject AddIcon(string iconName)
    {
        if (Cache == null){
            Cache = new Dictionary<string, GameObject>();
            SpriteCache = new Dictionary<string, UISprite[]>();
        }
        _iconName = iconName;
        if (Cache.ContainsKey(iconName)){
            return Cache[iconName];
        }
        // Loads Icons/Rooms/<name>Icon, instantiates it at the origin and caches it under the
        // name.
        GameObject icon = Instantiate(Dranorel.Resources.Load("Icons/Rooms/" + iconName + "Icon"), Vector3.zero, Quaternion.identity) as GameObject;
        icon.SetActive(true);
        Cache.Add(iconName, icon);
        SpriteCache.Add(iconName, icon.GetComponentsInChildren<UISprite>(true));

        return icon;
    }

    //Remove icon object
    public static void Flush()
    {
        if (Cache == null) return;
        Dictionary<string, GameObject>.Enumerator i = Cache.GetEnumerator();
        while(i.MoveNext()){
            Destroy(i.Current.Value);
        }
        Cache.Clear();
        SpriteCache.Clear();
        SpriteCache = null;
        Cache = null;
    }
}
