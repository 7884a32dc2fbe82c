using SyreVik.Framework;
using UnityEngine;
using UnityEngine.UI;

namespace SyreVik.UUI
{
    /// <summary>
    /// Extension methods for Image sprites and RectTransform sizes.
    /// </summary>
    public static class UUIExtensions
    {
        /// <summary>
        /// Shows the named sprite of the named collection through SpriteCollectionManager.
        /// </summary>
        public static void SetSprite(this Image image, string collection, string spriteName)
        {
            image.sprite = GameManager.GetFramework<SpriteCollectionManager>().GetSprite(collection, spriteName);
        }

        public static void SetWidth(this RectTransform rect, float width)
        {
            rect.sizeDelta = new Vector2(width, rect.sizeDelta.y);
        }

        public static void SetHeight(this RectTransform rect, float height)
        {
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);
        }

        public static float GetWidth(this RectTransform rect)
        {
            return rect.sizeDelta.x;
        }
    }
}
