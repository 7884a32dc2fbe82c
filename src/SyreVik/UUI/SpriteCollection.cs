/*
 * Holds a list of sprites looked up by name or index, and registers itself with
 * SpriteCollectionManager on Awake, which parents it under the manager.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SyreVik.UUI
{
    public class SpriteCollection : MonoBehaviour
    {
        public string Path;
        public List<Sprite> Sprites;

        public Sprite GetSprite(string inSpriteName)
        {
            if (Sprites == null)
                return null;
            // A null or empty name returns null; otherwise this returns the first non-null sprite
            // with that name, or null if there is none.
            if (!string.IsNullOrEmpty(inSpriteName))
                return Sprites.Find(x => x != null && x.name == inSpriteName);
            
            return null;
        }

        public Sprite GetSprite(int inIndex)
        {
            if (Sprites.Count <= inIndex || inIndex < 0)
                return null;

            return Sprites[inIndex];
        }

        void Awake()
        {
            SyreVik.Framework.GameManager.GetFramework<SpriteCollectionManager>().AddCollection(this);
        }
    }
}
