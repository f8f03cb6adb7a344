/*
 * Holds a serialized list of atlases and keeps a static reference to the last instance that woke,
 * which is cleared only if that same instance is destroyed.
 */
using UnityEngine;
using Dranorel;

namespace Dranorel
{
    [System.Serializable]
    public class Atlas
    {
        public UIAtlas Content;
    }
}

public class AtlasCollector : MonoBehaviour {

    private static AtlasCollector self;
    public static Atlas[] Collections;
    public Atlas[] Collection = new Atlas[] {};

    void Awake()
    {
        self = this;
    }

    void OnDestroy()
    {
        if (self == this)
        {
            self = null;
        }
    }

}
