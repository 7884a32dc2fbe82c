/*
 * Puts a material on UI Images under this object when Active is set true and clears it when set
 * false. Targets are every child Image, inactive ones included, minus Excludes, or only the
 * Includes list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UUI
{
    public class ImageMaterialSwapRecursive : MonoBehaviour
    {
        public Material SwapMaterial;
        public bool AutoIncludes;
        
        public List<Image> Includes;
        public List<Image> Excludes;

        private bool _active;
        /// <summary>
        /// Setting the property applies the swap at once, even when the value is unchanged.
        /// </summary>
        public bool Active
        {
            get {return _active;}
            set
            {
                _active = value;
                if (_active)
                {
                    SwapOn();
                }
                else
                {
                    SwapOff();
                }
                
            }
        }

        void SwapOn()
        {
            Image[] images;
            if (AutoIncludes)
            {
                images = gameObject.GetComponentsInChildren<Image>(true);
            }
            else
            {
                images = Includes.ToArray(); 
            }           
            for (int i = 0; i < images.Length; ++i)
            {
                var image = images[i];
                // Excludes is checked only when AutoIncludes is on; an Includes list is applied as
                // given.
                if (AutoIncludes && Excludes.Count > 0 && Excludes.Contains(image))
                {
                    continue;
                }
                image.material = SwapMaterial;
            }
        }

        /// <summary>
        /// Clears every child Image, not just those swapped on, so Includes and Excludes play no
        /// part here.
        /// </summary>
        void SwapOff()
        {
            foreach (var image in gameObject.GetComponentsInChildren<Image>(true))
            {
                image.material = null;
            }
        }
    }
}
