/*
 * A tutorial page indicator whose Check and UnCheck show or hide its CheckImage.
 */
using UnityEngine;
using UnityEngine.UI;
using SyreVik.UUI;

public class TutorialPageDot : MonoBehaviour
{
    public Image CheckImage;

    public void Check()
    {
        UICommon.SetActive(CheckImage, true);
    }

    public void UnCheck()
    {
        UICommon.SetActive(CheckImage, false);
    }
}
