/*
 * Keeps loaded SpriteCollections as children of this framework object and finds them by GameObject
 * name. PreloadCollection loads a list of names one after another through ResourceHelper and calls
 * back when all are done. GetCollection falls back to a synchronous Resources.Load under
 * SpriteCollections/ when a name has not been registered. Both paths register through
 * AddCollection, which ignores duplicates.
 */
using SyreVik.Framework;
using SyreVik.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SyreVik.UUI
{
    public class SpriteCollectionManager : GameFramework
    {
        public const string CollectionsPath = "SpriteCollections/";
        private List<SpriteCollection> _collections;
        public List<SpriteCollection> Collections
        {
            get { return _collections ?? (_collections = new List<SpriteCollection>()); }
        }
        void Awake()
        {
            Debug.Log("SpirteCollectionManager default Prefabs path is [Assets/Resources/SpriteCollections/]");
        }

        public void PreloadCollection(string[] inCollectionNames, System.Action inFinishCallback)
        {
            StartCoroutine(ProcessPreloadCollection(inCollectionNames, inFinishCallback));
        }

        private IEnumerator ProcessPreloadCollection(string[] inCollectionNames, System.Action inFinishCallback)
        {
            foreach (string collectionName in inCollectionNames)
            {
                // Waiting on each load keeps the loads sequential, so the finish callback runs
                // only after the last one.
                yield return StartCoroutine(ProcessLoadAsyncCollection(collectionName));
            }
            if (inFinishCallback != null)
            {
                inFinishCallback.Invoke();
            }
        }

        private IEnumerator ProcessLoadAsyncCollection(string inName)
        {
            string path = CollectionsPath + inName;
            yield return StartCoroutine(ResourceHelper.LoadAsyncAsset<SpriteCollection>(path, (inCollection =>
            {
                // Renaming to the bare name lets GetCollection find it by that name later.
                inCollection.name = inName;
                AddCollection(inCollection);
            })));
        }

        private SpriteCollection LoadCollection(string inName)
        {
            string path = CollectionsPath + inName;
            UnityEngine.Object colObj = Resources.Load(path);
            if (colObj == null)
            {
                Debug.LogError("Load " + path + " failed.");
                return null;
            }

            // Instantiating an active prefab runs SpriteCollection.Awake, which may already
            // register the instance; the later AddCollection call then returns at the Contains
            // check.
            GameObject instance = Instantiate(colObj) as GameObject;
            if (instance == null)
            {
                Debug.LogError("Instantiate " + path + " failed.");
                return null;
            }
            instance.name = inName;
            SpriteCollection col = instance.GetComponent<SpriteCollection>();
            if (col == null)
            {
                Debug.LogError("Component SpriteColleciton not found in " + path);
                return null;
            }
            AddCollection(col);
            return col;
        }

        public void AddCollection(SpriteCollection inCollection)
        {
            // Duplicates are detected by reference, so two instances with the same name can both
            // be stored, and a lookup by name returns the first.
            if (Collections.Contains(inCollection))
                return;

            Collections.Add(inCollection);
            inCollection.transform.SetParent(transform,false);
        }

        public SpriteCollection GetCollection(string inName)
        {
            // A missing name triggers a synchronous load in the calling frame; a failed load logs
            // an error and returns null.
            SpriteCollection col = Collections.Find(x => x.name == inName);
            return col ?? LoadCollection(inName);
        }

        public Sprite GetSprite(string inCollectionName, string inSpriteName)
        {
            SpriteCollection collection = GetCollection(inCollectionName);
            if (collection != null)
                return collection.GetSprite(inSpriteName);
            return null;
        }
    }
}
