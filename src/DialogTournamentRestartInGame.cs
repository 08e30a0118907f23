/*
 * Offers to restart a tournament game for a price in hard or soft currency, or through a rewarded
 * video. Setup fills the labels, shows only the button for the chosen currency and stores three
 * callbacks. Each handler runs its callback and closes the dialog; the video path closes only
 * after the video succeeds.
 */
using UnityEngine;
using System;

public class DialogTournamentRestartInGame : UIDialog
{
    public UILabel titleTextLabel;
    public UILabel promptTextLabel;
    public UILabel declineTextLabel;
    public GameObject hardCurrencyButton;
    public GameObject softCurrencyButton;
    public GameObject CVAButton;
    public UILabel priceHCLabel;
    public UILabel priceSCLabel;

    private Action restartGameAction;
    private Action CVAAction;
    private Action dontRestartGameAction;

    public void Setup(string titleText, string promptText, string declineText,
                        int price, bool bHardCurrency,
                        Action _restartGameAction, Action _dontRestartGameAction, Action _CVAGameAction)
    {
        if ( titleTextLabel != null ) titleTextLabel.text = titleText;
        if ( promptTextLabel != null ) promptTextLabel.text = promptText;
        if ( declineTextLabel != null ) declineTextLabel.text = declineText;
        // The price appears only on the label for the chosen currency, and the other label is
        // blanked.
        if ( priceHCLabel != null )
        {
            if (bHardCurrency)
                priceHCLabel.text = price.ToString();
            else
                priceHCLabel.text = "";
        }
        if ( priceSCLabel != null ) 
        { 
            if (!bHardCurrency)
                priceSCLabel.text = price.ToString(); 
            else
                priceSCLabel.text = "";
        }
        
        if ( hardCurrencyButton != null ) hardCurrencyButton.SetActive(bHardCurrency);
        if ( softCurrencyButton != null ) softCurrencyButton.SetActive(!bHardCurrency);
        if( CVAButton != null ) 
        {
            // The video option is offered only for soft-currency prices, and only when a
            // tournament video can play.
            if( AppManager.Instance.IsVideoForItemAvailable( VideoRewardType.Tournament ) && !bHardCurrency )
                CVAButton.SetActive(true);
            else
                CVAButton.SetActive(false);
        }

        restartGameAction = _restartGameAction;
        dontRestartGameAction = _dontRestartGameAction;
        CVAAction = _CVAGameAction;
    }

    public void RestartGameAction()
    {
        if ( restartGameAction != null )
            restartGameAction();
        Close();
    }
    /// <summary>
    /// Closing waits for the video result in ShowCVAdsConfirm, so on failure the dialog stays open.
    /// </summary>
    public void CVAButtonAction()
    {
        AppManager.Instance.PlayVideoForItem(VideoRewardType.Tournament, ShowCVAdsConfirm);
    }
    private void ShowCVAdsConfirm(bool bSuccess)
    {
        if (bSuccess)
        {
            // The stored video callback is passed to the confirmation popup rather than run here.
            HUDController.Instance.ShowCVAdsConfirm("Tournament Restart", CVAAction);
            Close();
        }
    }
    public void DontRestartGameAction()
    {
        if ( dontRestartGameAction != null )
            dontRestartGameAction();
        Close();
    }
}
