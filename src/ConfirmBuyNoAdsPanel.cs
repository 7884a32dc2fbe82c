/*
 * Confirmation dialog for the kProductIDRemoveAdsExtra purchase. On show it makes a completed
 * restore close the panel and fills the price label with the purchaser's localized price string.
 * Buy runs the caller's callback before closing.
 */
using SyreVik.IAP;
using SyreVik.UUI;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmBuyNoAdsPanel : BaseUiPanel
{
    public const string Name = "Prefabs/UI/ConfirmBuyNoAdsPanel";

    public RestoreIAPButton RestoreButton;
    public Text PriceLabel;

    public Action OnBuyClickCallback = null;

    public override void OnShow()
    {
        bool disableRestore = false;
        // Restore shows unless it is disabled; a completed restore closes this panel.
        RestoreButton.gameObject.SetActive(!disableRestore);
        RestoreButton.OnCompletedCallback = OnRestoreCompleted;

        // PriceLabel is optional; when it is unset, no price lookup is made.
        if (PriceLabel != null)
        {
            PriceLabel.text = UnityPurchaser.Instance.GetProductLocalePriceString(UnityIAPSettings.kProductIDRemoveAdsExtra);
        }
    }

    public void OnCloseClicked()
    {
        ClosePanel();
    }

    public void OnBuyButtonClicked()
    {
        if (OnBuyClickCallback != null) OnBuyClickCallback();
        OnBuyClickCallback = null; // 2回やってしまった場合を防ぐ
        ClosePanel();
    }

    void OnRestoreCompleted()
    {
        ClosePanel();
    }
}
