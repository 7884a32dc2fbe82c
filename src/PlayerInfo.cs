/*
 * Stores the free-continue flag in PlayerPrefs as 1 or 0; a missing key reads as disabled.
 */
using SyreVik.Util;
using UnityEngine;

public class PlayerInfo
{
    // Continue free
    private const string ContinueFreeKey = "ContinueFreeKey";
    public static bool IsContinueFreeEnable()
    {
        return PlayerPrefs.GetInt(ContinueFreeKey, 0) > 0;
    }

    public static void SetContinueFreeEnable(bool inEnable)
    {
        PlayerPrefs.SetInt(ContinueFreeKey, inEnable ? 1 : 0);
    }
}
