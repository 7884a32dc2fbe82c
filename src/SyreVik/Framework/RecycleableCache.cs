using System.Collections.Generic;
using UnityEngine;

namespace SyreVik.Framework
{
    /// <summary>
    /// A pool of instances of one prefab: Generator reuses a recycled instance or instantiates the
    /// prefab; Recycle hides an instance and keeps it for reuse.
    /// </summary>
    public class RecycleableCache<T> where T : Component
    {
        private string mPrefabPath;

        private Stack<T> mRecycled = new Stack<T>();

        public RecycleableCache(string prefabPath)
        {
            mPrefabPath = prefabPath;
        }

        public T Generator()
        {
            while (mRecycled.Count > 0)
            {
                T item = mRecycled.Pop();
                // Recycled instances destroyed since (e.g. with their scene) are dropped.
                if (item != null)
                {
                    item.gameObject.SetActive(true);
                    return item;
                }
            }
            GameObject go = Object.Instantiate(Resources.Load(mPrefabPath)) as GameObject;
            return go.GetComponent<T>();
        }

        public void Recycle(T item)
        {
            item.gameObject.SetActive(false);
            mRecycled.Push(item);
        }
    }
}
