using System.Collections.Generic;
using SyreVik.Framework;
using UnityEngine;

namespace SyreVik.UI
{
    /// <summary>
    /// Keeps named anchor transforms that windows are placed under.
    /// </summary>
    public class UIManager : GameFramework
    {
        private Dictionary<string, Transform> mAnchors = new Dictionary<string, Transform>();

        /// <summary>
        /// The anchor of that name, created under this manager on first request.
        /// </summary>
        public Transform GetAnchor(string name)
        {
            Transform anchor;
            if (!mAnchors.TryGetValue(name, out anchor))
            {
                anchor = new GameObject(name).transform;
                anchor.SetParent(transform, false);
                mAnchors[name] = anchor;
            }
            return anchor;
        }
    }
}
