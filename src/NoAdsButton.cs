/*
 * Shows a remove-ads purchase button only while the player still has ads enabled. In Awake it
 * registers itself with NoAdsEventHelper, so a restore elsewhere can ask it to refresh. A click
 * opens a confirmation panel. Confirming shows a loading panel, waits a second, hooks the
 * purchaser's static callbacks and starts the purchase. Either result closes the loading panel and
 * shows a localized message. Success for the remove-ads product also disables ads, hides the
 * button and enables free continue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

using SyreVik.IAP ;
using SyreVik.UUI;
using SyreVik.Localization ;

using Meow2048 ;
using Meow2048.Plugins ;

public class NoAdsButton : MonoBehaviour,NoAdsEventListener
{
    public Animator Animator;

    //
    // Events
    //
    void Awake()
    {
        // The helper holds one static listener, so the most recently awakened button replaces any
        // earlier one.
        NoAdsEventHelper.SetEventListener(this);

        UpdateAdsButtonEnable ();
    }


    public void OnUpdateButtonEnable()
    {
        UpdateAdsButtonEnable ();
    }

    public void SetAnimatorEnable(bool inEnable)
    {
        if(Animator != null)
        {
            Animator.enabled = inEnable;
        }
    }

    public void OnClicked()
    {
        Debug.Log ("NoAdsButton OnClicked");
        ShowConfirmPanel ();
    }

    //This will create ConfirmPanel
    void ShowConfirmPanel()
    {
        ConfirmBuyNoAdsPanel lConfirmBuyNoAdsPanel = CanvasControl.Instance.ShowPanel <ConfirmBuyNoAdsPanel> ("Prefabs/UI/ConfirmBuyNoAdsPanel");

        lConfirmBuyNoAdsPanel.OnBuyClickCallback  = OnConfirmBuyClicked ;
    }

    //
    // Callback
    //

    void OnConfirmBuyClicked()
    {

        StartCoroutine (ProcessBuyRemoveAdsExtra ());

    }


    IEnumerator ProcessBuyRemoveAdsExtra()
    {
        LoadingPanel.Open ();
        yield return new WaitForSeconds (1.0f);

        // Assigning with = replaces whatever handler was set before, such as the one
        // RestoreIAPButton installs.
        UnityPurchaser.OnPurchaseCompleted = OnPurchaseCompleted ;
        UnityPurchaser.OnTransactionFailed = OnPurchaseFailed ;

        UnityPurchaser.Instance.BuyRemoveAdsExtra ();

    }

    public void OnPurchaseFailed(EPurchaseErrorCode inReason)
    {
        LoadingPanel.Close ();

        // The lookup key is "PURCHASE_ERROR_" followed by the enum member's name.
        string lReasonString = WelviraLocalization.Localize (string.Format ("PURCHASE_ERROR_{0}", inReason.ToString ())) ;

        MessageBox.ShowMessage ("", string.Format (WelviraLocalization.Localize ("REMOVE_ADS_FAILED"), lReasonString),null);
    }

    public void OnPurchaseCompleted(string inProductId)
    {

        LoadingPanel.Close ();

        // A completion for any other product id only closes the loading panel and shows nothing.
        if (inProductId.Equals (UnityIAPSettings.kProductIDRemoveAdsExtra) == true) {
            MessageBox.ShowMessage ("", WelviraLocalization.Localize("REMOVE_ADS_SUCCESS"),null);
            PlatformPlugins.DisableAds ();

            //Hide this button after complete.
            UpdateAdsButtonEnable ();

            PlayerInfo.SetContinueFreeEnable (true);
        }

    }

    void UpdateAdsButtonEnable()
    {

      // Runs after DisableAds on success, so the button deactivates its own GameObject once ads
      // are off.
      this.gameObject.SetActive (PlatformPlugins.IsPlayerAdsEnabled ());
    }
}
