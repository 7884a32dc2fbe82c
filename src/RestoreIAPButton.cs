/*
 * Restores earlier purchases when clicked. It shows a loading panel, marks the restore as pending,
 * waits a second, hooks the purchaser's callbacks and asks for a restore. Each reported product
 * closes the loading panel. A remove-ads product found while ads are still on disables ads,
 * refreshes the NoAdsButton and enables free continue. On failure it shows a localized reason.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using SyreVik.UUI;
using SyreVik.Localization;
using SyreVik.IAP;

using Meow2048.Plugins;

public class RestoreIAPButton : MonoBehaviour
{
    public System.Action  OnCompletedCallback ;
    //member fields
    private bool _isRestoreComplete = true;

    public void OnClicked()
    {
        StartCoroutine (ProcessRestore ());
    }


    IEnumerator ProcessRestore()
    {
        LoadingPanel.Open ();

        // The flag is reset here so the success message can be shown again for this restore.
        _isRestoreComplete = false;

        yield return new WaitForSeconds (1.0f);

        UnityPurchaser.OnPurchaseCompleted = OnRestoreCompleted ;
        UnityPurchaser.OnRestoreFailed= OnRestoreFailed;

        UnityPurchaser.Instance.RestorePurchases ();
        
    }

    void OnRestoreCompleted(string inProductId)
    {

        LoadingPanel.Close ();

        // If three products are restored, the first report shows the message and sets the flag,
        // and the next two skip it.
        if (_isRestoreComplete == false) {

            MessageBox.ShowMessage ("", WelviraLocalization.Localize ("RESTORE_PURCHASE_SUCCESS"),null);
            _isRestoreComplete = true;

        }


        //Restored products are reported one by one.
        if (PlatformPlugins.IsPlayerAdsEnabled () == true && inProductId.Equals(UnityIAPSettings.kProductIDRemoveAdsExtra))
        {

            PlatformPlugins.DisableAds ();
            //Notify the NoAdsButton to hide itself.
            NoAdsEventHelper.SendUpdateEvent ();

            PlayerInfo.SetContinueFreeEnable (true);

        }

        // This runs on every reported product, so it can fire several times in one restore.
        if(OnCompletedCallback != null)
        {
            OnCompletedCallback ();
        }

    }

    public void OnRestoreFailed(EPurchaseErrorCode inReason)
    {
        LoadingPanel.Close ();

        string lReasonString = WelviraLocalization.Localize (string.Format ("PURCHASE_ERROR_{0}", inReason.ToString ())) ;

        MessageBox.ShowMessage ("", string.Format (WelviraLocalization.Localize ("RESTORE_PURCHASE_FAILED"), lReasonString),null);

    }



}
