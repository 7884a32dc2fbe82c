using System.Collections;
using UnityEngine;

namespace SyreVik.Util
{
    public static class ResourceHelper
    {
        /// <summary>
        /// Coroutine: loads the prefab at path asynchronously, instantiates it and calls back with
        /// its T component.
        /// </summary>
        public static IEnumerator LoadAsyncAsset<T>(string path, System.Action<T> callback) where T : Component
        {
            ResourceRequest request = Resources.LoadAsync(path);
            yield return request;
            GameObject go = Object.Instantiate(request.asset) as GameObject;
            callback(go.GetComponent<T>());
        }
    }
}
