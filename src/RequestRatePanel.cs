/*
 * Asks the player to rate the app. OK closes the panel, opens the store page and sets REVIEWED;
 * Later closes it and sets REVIEW_LATER. RatingHelper reads both keys to decide whether to prompt
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using SyreVik.UUI;
using SyreVik.Localization;
using SyreVik.Util;

public class RequestRatePanel : BaseUiPanel
{
    private const string iOSAppId = "000000000";
    private const string AndroidPackageName = "com.syrevik.meow2048";

    /// <summary>
    /// Public so RatingHelper reads the same PlayerPrefs keys; each is only ever set to 1 here.
    /// </summary>
    public const string REVIEWED = "RVD";
    public const string REVIEW_LATER = "RVL";

    private const int RATING_REWARD = 1000000;

    public const string Name = "Prefabs/UI/RequestRatePanel";

    public Text DescLabel;

    public override void OnShow()
    {
        SetDesc();
    }

    public void OnOkClicked()
    {
        OpenAppUrl();
    }

    public void OnLaterClicked()
    {
        ClosePanel();

        PlayerPrefs.SetInt(REVIEW_LATER, 1);
    }

    private void SetDesc()
    {
        string appName = WelviraLocalization.Localize("APP_NAME_IOS");

        appName = WelviraLocalization.Localize("APP_NAME_ANDROID");

        // RATE_DESC must contain a {0} placeholder for the app name.
        string description = string.Format(WelviraLocalization.Localize("RATE_DESC"), appName);
        UICommon.SetLabel(DescLabel, description);
    }

    private void OpenAppUrl()
    {
        ClosePanel();

        OpenUrlHelper.OpenAppPage(iOSAppId, AndroidPackageName);
        PlayerPrefs.SetInt(REVIEWED, 1);
    }
}
