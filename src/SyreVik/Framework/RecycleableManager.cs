/*
 * Hands out one shared RecycleableCache per prefab path, creating it on first request, so every
 * caller asking for that path gets the same pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SyreVik.Framework
{
    /// <summary>
    /// Keeps one RecycleableCache per prefab path.
    /// </summary>
    public class RecycleableManager : GameFramework
    {
        private Dictionary<string, object> mCaches = new Dictionary<string, object>();

        public RecycleableCache<T> GetCache<T>(string prefabPath) where T : Component
        {
            object cache;
            if (!mCaches.TryGetValue(prefabPath, out cache))
            {
                cache = new RecycleableCache<T>(prefabPath);
                mCaches[prefabPath] = cache;
            }
            // Callers must use the same T for a path; a cache made for another T makes this cast
            // throw.
            return (RecycleableCache<T>)cache;
        }
    }
}
