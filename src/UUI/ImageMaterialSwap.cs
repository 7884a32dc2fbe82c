/*
 * While enabled, puts one shared material on every listed UI Image, and clears their material when
 * disabled. Edit-mode execution makes the swap show in the editor too.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UUI
{
    [ExecuteInEditMode]
    public class ImageMaterialSwap : MonoBehaviour
    {
        public Material SwapMaterial;
        
        
        public List<Image> TargetImages;

        void OnEnable()
        {
            foreach (var image in TargetImages)
            {
                image.material = SwapMaterial;
            }
        }

        void OnDisable()
        {
            foreach (var image in TargetImages)
            {
                image.material = null;
            }
        }
    }
}
