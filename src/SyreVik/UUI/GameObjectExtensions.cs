/*
 * Extension methods for pooling UI children of one component type under a GameObject.
 * GetComponentsInChildren reuses the existing children, inactive ones included, activates as many
 * as requested and creates the rest from a template. HideComponentsInChildren deactivates them
 * all.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SyreVik.UUI
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Deactivates every T that is found, including inactive ones and the object itself if it
        /// carries T; inChildRes is not used.
        /// </summary>
        public static void HideComponentsInChildren<T>(this GameObject inGameObject, T inChildRes) where T : MonoBehaviour
        {
            T[] allComponents = inGameObject.GetComponentsInChildren<T>(true);
            foreach (T child in allComponents)
            {
                child.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Returns inCount active children in sibling order, minus any failed Instantiate. Example:
        /// with 5 existing and inCount 3, the first 3 are active and the last 2 hidden; with 2
        /// existing and inCount 4, both are reused and 2 are created from inChildRes. With inCount
        /// 0 or less, every child is hidden and the list is empty.
        /// </summary>
        public static List<T> GetComponentsInChildren<T>(this GameObject inGameObject, T inChildRes, int inCount) where T : MonoBehaviour
        {
            List<T> childList = new List<T>();
            T[] oldChilren = inGameObject.GetComponentsInChildren<T>(true);
            if (oldChilren.Length >= inCount)
            {
                for (int i = 0; i < oldChilren.Length; ++i)
                {
                    T oldChild = oldChilren[i];

                    if (i >= inCount)
                    {
                        oldChild.gameObject.SetActive(false);
                        continue;
                    }
                    childList.Add(oldChild);
                    oldChild.gameObject.SetActive(true);
                    // Moving each chosen child to the end in turn leaves the active children last,
                    // in list order.
                    oldChild.transform.SetAsLastSibling();
                }
            }
            else if (oldChilren.Length < inCount)
            {
                for (int i = 0; i < inCount; ++i)
                {
                    if (i < oldChilren.Length)
                    {
                        T oldChild = oldChilren[i];
                        childList.Add(oldChild);
                        oldChild.gameObject.SetActive(true);
                        oldChild.transform.SetAsLastSibling();
                        continue;
                    }
                    
                    T newChild = GameObject.Instantiate<T>(inChildRes);
                    if (newChild == null)
                    {
                        Debug.LogWarning("Instantiate " + typeof(T).Name + " failed.");
                        continue;
                    }
                    childList.Add(newChild);
                    newChild.gameObject.SetActive(true);
                    newChild.transform.SetParent(inGameObject.transform, false);
                    newChild.transform.SetAsLastSibling();
                }
            }
            return childList;
        }
    }
}
