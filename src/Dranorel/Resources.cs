using System;
using UnityEngine;
using System.Collections.Generic;

namespace Dranorel
{
    // Generics Resources Collection class for the Game
    public class Resources<T> where T : Component
    {
        #region methods

        /// <summary>
        /// Throws if the path does not load as a GameObject or lacks a component of type T.
        /// </summary>
        public static T Load(string path){
            GameObject go = UnityEngine.Resources.Load(path) as GameObject;
            return go.GetComponent<T>();
        }
        #endregion
    }

    /// <summary>
    /// A static cache of loaded prefabs with a per-path load count. Every Load must be matched by
    /// one UnLoad.
    /// </summary>
    public class Resources
    {
        #region members

        /// <summary>
        /// The two dictionaries gain keys together in Load; Flush drops a cached prefab and keeps its
        /// count.
        /// </summary>
        static Dictionary<string, int> _loadCount = new Dictionary<string, int>();
        static Dictionary<string, GameObject> _cachedResources = new Dictionary<string, GameObject>();

        #endregion

        #region methods

        public static void Flush()
        {
            Flush(string.Empty);
        }

        public static void Flush(string path)
        {
            // A forced collection runs before unloading, so finalized objects can release their
            // asset references.
            GC.Collect();
            GC.WaitForPendingFinalizers();

            GameObject resource;

            if (string.IsNullOrEmpty(path))
            {
                // An empty path sweeps every entry whose count has reached zero.
                foreach(KeyValuePair<string, int> kvp in _loadCount)
                {
                    if (kvp.Value == 0)
                    {
                        _cachedResources.Remove(kvp.Key);
                        resource = null;
                    }
                }
            }
            else
            {
                if (_cachedResources.TryGetValue(path, out resource))
                {
                    _cachedResources.Remove(path);
                    resource = null;
                }
            }

            UnityEngine.Resources.UnloadUnusedAssets();
        }


        public static GameObject Load(string path)
        {
            GameObject go;

            // A cache hit only raises the count, so repeat loads of one path share one object.
            if(_cachedResources.TryGetValue(path, out go))
            {
                _loadCount[path]++;
                return go;
            }

            go = UnityEngine.Resources.Load(path) as GameObject;

            // Failed loads are not cached, so every later call retries the load and logs again.
            if (go != null)
            {
                _cachedResources.Add(path, go);
                _loadCount[path] = 1;
                return go;
            }
            
            Debug.LogWarning("Resource load Assets/Resources/" + path + " not avaliable.");
            
            return go;
        }

        /// <summary>
        /// Method used to reduce flush load for the path, can be used together with Load(string path).
        /// For example if singleton, can create a reference copy and increase by 1, if reference is destroyed
        /// use last to UnLoad to flush the path reference out from memory.
        /// </summary>
        public static void UnLoad(string path){
            // Throws KeyNotFoundException for a path never loaded successfully. The count never
            // goes below zero.
            int no_of_loaded = _loadCount[path];
            if(no_of_loaded > 0){
                no_of_loaded--;
            }
            // Reaching zero drops the cached prefab so the engine can unload it; its count stays at
            // zero until the next Load.
            if(no_of_loaded == 0){
                Flush(path);
            }
            _loadCount[path] = no_of_loaded;
        }
        #endregion
    }

    // Resources Collection class for the Game
    public class ResourceCollection : UnityEngine.Object
    {
        #region members

        Dictionary<string, int> _loadCount = new Dictionary<string, int>();
        Dictionary<string, GameObject> _cachedResources = new Dictionary<string, GameObject>();

        #endregion

        #region methods

        /// <summary>
        /// Flushes the cached assets that have no loads left from memory.
        /// </summary>
        public void Flush()
        {
            Flush(string.Empty);
        }

        public void Flush(string path)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            
            GameObject resource;
            
            if (string.IsNullOrEmpty(path))
            {
                foreach(KeyValuePair<string, int> kvp in _loadCount)
                {
                    if (kvp.Value == 0)
                    {
                        _cachedResources.Remove(kvp.Key);
                        resource = null;
                    }
                }
            }
            else
            {
                if (_cachedResources.TryGetValue(path, out resource))
                {
                    _cachedResources.Remove(path);
                    resource = null;
                }
            }
            
            UnityEngine.Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Load the asset from Resources using the path given.
        /// </summary>
        /// <param name="path">Path.</param>
        public GameObject Load(string path)
        {
            GameObject go;
            
            if(_cachedResources.TryGetValue(path, out go))
            {
                _loadCount[path]++;
                return go;
            }
            
            go = UnityEngine.Resources.Load(path) as GameObject;
            
            if (go != null)
            {
                _cachedResources.Add(path, go);
                _loadCount[path] = 1;
                return go;
            }
            
            Debug.LogWarning("Resource load Assets/Resources/" + path + " not avaliable.");
            
            return go;
        }


        /// <summary>
        /// Method used to reduce flush load for the path, can be used together with Load(string path).
        /// For example if singleton, can create a reference copy and increase by 1, if reference is destroyed
        /// use last to UnLoad to flush the path reference out from memory.
        /// </summary>
        public void UnLoad(string path){
            // Throws for an unknown path, just as the static UnLoad does.
            int no_of_loaded = _loadCount[path];
            if(no_of_loaded > 0){
                no_of_loaded--;
            }
            if(no_of_loaded == 0){
                Flush(path);
            }
            _loadCount[path] = no_of_loaded;
        }

        #endregion
    }
}
