using System;
using System.Collections.Generic;
using UnityEngine;

namespace SyreVik.UUI
{
    /// <summary>
    /// The scene's UI root: loads each panel prefab once from Resources, keeps it under itself by
    /// type and opens or closes it. Later siblings draw on top.
    /// </summary>
    public class CanvasControl : MonoBehaviour
    {
        private static CanvasControl sInstance;

        /// <summary>
        /// The canvas of the current scene.
        /// </summary>
        public static CanvasControl Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = FindObjectOfType<CanvasControl>();
                }
                return sInstance;
            }
        }

        private Dictionary<Type, BaseUiPanel> mPanels = new Dictionary<Type, BaseUiPanel>();

        void Awake()
        {
            sInstance = this;
        }

        /// <summary>
        /// Returns the kept panel of type T; when none is kept and create is true, loads it from
        /// the path (hidden), else returns null.
        /// </summary>
        public T GetPanel<T>(string path, bool create) where T : BaseUiPanel
        {
            BaseUiPanel panel;
            if (mPanels.TryGetValue(typeof(T), out panel))
            {
                return (T)panel;
            }
            if (!create)
            {
                return null;
            }

            GameObject go = Instantiate(Resources.Load(path)) as GameObject;
            go.transform.SetParent(transform, false);
            T newPanel = go.GetComponent<T>();
            InitPanelCanvas(newPanel);
            go.SetActive(false);
            mPanels[typeof(T)] = newPanel;
            return newPanel;
        }

        /// <summary>
        /// Loads the panel if needed, puts it on top and opens it.
        /// </summary>
        public T ShowPanel<T>(string path) where T : BaseUiPanel
        {
            T panel = GetPanel<T>(path, true);
            panel.transform.SetAsLastSibling();
            ResortingPanel();
            panel.OpenPanel();
            return panel;
        }

        public bool IsPanelShow<T>() where T : BaseUiPanel
        {
            BaseUiPanel panel;
            return mPanels.TryGetValue(typeof(T), out panel) && panel.gameObject.activeSelf;
        }

        public void HidePanel<T>() where T : BaseUiPanel
        {
            if (IsPanelShow<T>())
            {
                mPanels[typeof(T)].ClosePanel();
            }
        }

        /// <summary>
        /// Gives the panel its own sorting canvas so ResortingPanel can order it.
        /// </summary>
        public void InitPanelCanvas(BaseUiPanel panel)
        {
            Canvas canvas = panel.GetComponent<Canvas>();
            if (canvas == null)
            {
                canvas = panel.gameObject.AddComponent<Canvas>();
            }
            canvas.overrideSorting = true;
        }

        /// <summary>
        /// Sets each child canvas's sorting order to its sibling index, so later siblings draw on top.
        /// </summary>
        public void ResortingPanel()
        {
            int index = 0;
            foreach (Transform child in transform)
            {
                Canvas canvas = child.GetComponent<Canvas>();
                if (canvas != null)
                {
                    canvas.sortingOrder = index;
                }
                index++;
            }
        }
    }
}
