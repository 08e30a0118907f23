/*
 * Shows the purchase-related popups. Each public static Show method passes the call to the single
 * live instance and does nothing when no instance exists. Each private Do method instantiates its
 * prefab, parents it under this object with a reset local transform, configures the dialog
 * component and shows it. Dialogs can chain: OK on the not-enough-currency dialog opens the
 * purchase-currency dialog. Only the IAP in-progress popup is kept in a field, so
 * HideIAPInProgressPopup can close it later.
 */
using System;
using UnityEngine;

using Zenmetor.Localization;


public class IAPPopupsManager : MonoBehaviour {

    /// <summary>
    /// Set by the first Awake. Any later copy destroys itself.
    /// </summary>
    public static IAPPopupsManager Instance = null;

	public GameObject notEnoughCurrencyDialogPrefab = null;

	public GameObject purchaseCurrencyDialogPrefab = null;

    public GameObject dialogIAPInProgress = null;

    public GameObject notEnoughEnergyBarDialogPrefab = null;

    public GameObject notEnoughAudibleDialogPrefab = null;

    /// <summary>
    /// The in-progress popup currently tracked, kept so it can be closed. It is null when none is
    /// tracked.
    /// </summary>
    private DialogIAPInProgress dialogIAPInProgressInstance = null;

    public GameObject dialogIAPNotification = null;

	public GameObject dialogGetFreeStuffPrefab = null;

    public GameObject dialogRewardsGeneric = null;

    private void Awake() {
        if(Instance == null) {
            Instance = this;
        }
        else {
            // Destroys the duplicate's whole GameObject at once, so only the first manager
            // receives the static calls.
            DestroyImmediate(gameObject);
        }
    }
    
    public static void ShowNotEnoughCurrencyDialog(bool bHardCurrency = true) {
        if(Instance != null ) {
            Instance.DoShowNotEnoughCurrencyDialog( bHardCurrency );
        }
    }

    public static void ShowNotEnoughEnergyBarDialog( Action onClose ) {
        if(Instance != null) {
            Instance.DoShowNotEnoughEnergyBarDialog( onClose );
        }
    }

    public static void ShowNotEnoughAudibleDialog( Action onClose ) {
        if(Instance != null) {
            Instance.DoShowNotEnoughAuibleDialog( onClose );
        }
    }

    private void DoShowNotEnoughCurrencyDialog( bool bHardCurrency ) {
		// Sends the insufficient_funds_hc content request only for hard currency, and only when
		// the user's HasMonetizedCount is 0.
		if( bHardCurrency && AppManager.Instance.UserData.HasMonetizedCount == 0)
        {
            Zenmetor.PlayHavenInterface.ContentRequest("insufficient_funds_hc");
        }

        //show the not enough currency dialog
        GameObject msgobj = (GameObject)Instantiate(notEnoughCurrencyDialogPrefab);
        // Parenting under this manager and resetting local position, rotation and scale places the
        // copy at the manager's origin at scale 1. Every other Do method repeats these steps.
        msgobj.transform.parent = transform;
        msgobj.transform.localPosition = Vector3.zero;
        msgobj.transform.localRotation = Quaternion.identity;
        msgobj.transform.localScale = Vector3.one;
        string title = Strings.GetString("INSUFFICIENT FUNDS");
        string line1 = Strings.GetString("You Need More");
        DialogNotEnoughCurrency dialog = msgobj.GetComponent<DialogNotEnoughCurrency>();
        if(dialog != null ) {
            // Pressing OK calls NotEnoughCurrencyOKPressed, which opens the purchase dialog.
            dialog.Set(title, line1, bHardCurrency, NotEnoughCurrencyOKPressed);
            dialog.Show();
        }
    }

    private void DoShowNotEnoughEnergyBarDialog( Action onClose ) {
        GameObject msgobj = (GameObject)Instantiate(notEnoughEnergyBarDialogPrefab);
        msgobj.transform.parent = transform;
        msgobj.transform.localPosition = Vector3.zero;
        msgobj.transform.localRotation = Quaternion.identity;
        msgobj.transform.localScale = Vector3.one;
        DialogBuyEnergyBar dialog = msgobj.GetComponent<DialogBuyEnergyBar>();
        if(dialog != null) {
            // The energy bar and audible popups both use DialogBuyEnergyBar. They differ only in
            // their prefab and the name passed here, and onClose is handed to the dialog.
            dialog.Setup( "Energy Bar", onClose );
            dialog.Show();
        }
    }

    private void DoShowNotEnoughAuibleDialog( Action onClose ) {
        GameObject msgobj = (GameObject)Instantiate( notEnoughAudibleDialogPrefab );
        msgobj.transform.parent = transform;
        msgobj.transform.localPosition = Vector3.zero;
        msgobj.transform.localRotation = Quaternion.identity;
        msgobj.transform.localScale = Vector3.one;
        DialogBuyEnergyBar dialog = msgobj.GetComponent<DialogBuyEnergyBar>();
        if(dialog != null) {
            dialog.Setup( "Audible", onClose );
            dialog.Show();
        }
    }

    /// <summary>
    /// Always opens hard currency mode, whatever bHardCurrency the first dialog was shown with.
    /// </summary>
    private void NotEnoughCurrencyOKPressed() {
        //show the purchase currency dialog
        ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode);
    }
	
	public static void ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode mode)
	{
        if (Instance != null)
        {
            Instance.DoShowPurchaseCurrencyDialog(mode);
        }
	}

    private void DoShowPurchaseCurrencyDialog( EDialogPurchaseCurrencyMode mode ) {
        GameObject msgobj = (GameObject)Instantiate(purchaseCurrencyDialogPrefab);
        msgobj.transform.parent = transform;
        msgobj.transform.localPosition = Vector3.zero;
        msgobj.transform.localRotation = Quaternion.identity;
        msgobj.transform.localScale = Vector3.one;
        DialogPurchaseCurrency dialog = msgobj.GetComponent<DialogPurchaseCurrency>();
        if(dialog != null) {
            dialog.Setup( mode, false );
            dialog.Show();
        }
    }

    public static void ShowDialogGetFreeStuff()
	{
		// The rewarded video load runs before the Instance check, so it happens even when no
		// manager exists to show the dialog.
		AAds_Wrapper.Instance.allAds.RewardedVideo.Load( "Gold" );

        if (Instance != null)
        {
            Instance.DoShowDialogGetFreeStuff();
        }
	}
	
	private void DoShowDialogGetFreeStuff()
	{
        GameObject msgobj = (GameObject)Instantiate(dialogGetFreeStuffPrefab);
        msgobj.transform.parent = transform;
        msgobj.transform.localPosition = Vector3.zero;
        msgobj.transform.localRotation = Quaternion.identity;
        msgobj.transform.localScale = Vector3.one;
        UIDialog dialog = msgobj.GetComponent<UIDialog>();
        if (dialog != null)
        {
            dialog.Show();

            // The analytics event is reported only when the dialog component was found and shown.
            GameAnalytics.ReportVideoAdEvent(GameAnalytics.EVideoAdType.Get20HCUnClick);
        }
	}

    public static void ShowIAPInProgressPopup(string text) {
        if( Instance != null ) {
            Instance.DoShowIAPInProgressPopup( text );
        }
    }
    public static void HideIAPInProgressPopup() {
        if( Instance != null ) {
            Instance.DoHideIAPInProgressPopup();
        }
    }

    private void DoShowIAPInProgressPopup(string text) {
        GameObject msgobj = (GameObject)Instantiate(dialogIAPInProgress);
        msgobj.transform.parent = transform;
        msgobj.transform.localPosition = Vector3.zero;
        msgobj.transform.localRotation = Quaternion.identity;
        msgobj.transform.localScale = Vector3.one;
        // Replaces any earlier reference, so the hide call can close only the most recently shown
        // in-progress popup.
        dialogIAPInProgressInstance = msgobj.GetComponent<DialogIAPInProgress>();
        if(dialogIAPInProgressInstance != null) {
            dialogIAPInProgressInstance.Setup( text );
            dialogIAPInProgressInstance.Show();
        }
    }

    private void DoHideIAPInProgressPopup() {
        // Does nothing when no popup is tracked. Clearing the field after Close makes a second
        // hide call do nothing.
        if ( dialogIAPInProgressInstance != null) {
            dialogIAPInProgressInstance.Close();
            dialogIAPInProgressInstance = null;
        }
    }

    public static void ShowIAPNotificationPopup(string text) {
        if (Instance != null) {
            Instance.DoShowIAPNotificationPopup(text);
        }
    }
    
    private void DoShowIAPNotificationPopup(string text) {
        GameObject msgobj = (GameObject)Instantiate(dialogIAPNotification);
        msgobj.transform.parent = transform;
        msgobj.transform.localPosition = Vector3.zero;
        msgobj.transform.localRotation = Quaternion.identity;
        msgobj.transform.localScale = Vector3.one;
        DialogOk dialog = msgobj.GetComponent<DialogOk>();
        if (dialog != null) {
            dialog.SetText(text);
            dialog.Show();
        }
    }

    public static void ShowDialogGeneralRewardsAcquired( RewardData[] rewardData ) {
        if(Instance != null) {
            Instance.DoShowDialogGeneralRewardsAcquired( rewardData );
        }
    }

    private void DoShowDialogGeneralRewardsAcquired( RewardData[] rewardData ) {
        GameObject msgobj = (GameObject)Instantiate(dialogRewardsGeneric);
        msgobj.transform.parent = transform;
        msgobj.transform.localPosition = Vector3.zero;
        msgobj.transform.localRotation = Quaternion.identity;
        msgobj.transform.localScale = Vector3.one;
        DialogRewardGeneric dialog = msgobj.GetComponent<DialogRewardGeneric>();
        if(dialog != null) {
            // Only the rewards are passed. The other three arguments are null.
            dialog.Set( rewardData, null, null, null );
            dialog.Show();

            // The purchase sound plays only when the dialog component was found and shown.
            AppManager.Instance.GameSoundManager.PlayUICurrencyPurchased();
        }
    }
}
