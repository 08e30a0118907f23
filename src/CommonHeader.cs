/*
 * Drives a shared shell header that shows the user's soft and hard currency and the section name
 * every frame, pulses the video button's scale, and shows or hides one help marker. Refresh resets
 * the pulse to its small size, and Update then grows and shrinks it. The help marker comes from
 * ShellManager once and is cached in helpItem. The three button handlers open purchase or
 * free-stuff dialogs once ShellManager accepts the click.
 */
using UnityEngine;
using Zenmetor.Localization;

public class CommonHeader : ShellMenu
{
    [SerializeField] public UILabel SoftCurrency;
    [SerializeField] public UILabel HardCurrency;
    [SerializeField] public UILabel SectionName;
    [SerializeField] public GameObject videoButton;

    [SerializeField] public Transform MenuNavButtonHelpLocation;   // shown on Menu Nav items that need help 

	/// <summary>
	/// Created on the first Update that finds user data and then reused, so only one marker exists.
	/// </summary>
	private GameObject helpItem = null;

	private Vector3 minScale = new Vector3(0.5f,0.5f,1.0f);
	private Vector3 maxScale = new Vector3(1.0f,1.0f,1.0f);

	private float scaleSpeed = 0.01f;

	/// <summary>
	/// Turn-around margin for the pulse: shrinking stops once x reaches 0.65 (0.5 + 0.15) and
	/// growing stops at 0.85 (1.0 - 0.15), so neither end scale is reached. Each frame Slerp covers
	/// only scaleSpeed of the remaining gap, so the pulse speed depends on frame rate.
	/// </summary>
	private float capMod = 0.15f;
	private bool scalingDown = false;

	public override void Refresh()
	{
		// Starting from minScale means the next Update grows the button: even if scalingDown was
		// true, x 0.5 is already under 0.65, so the direction flips at once.
		if (null != videoButton)
			videoButton.transform.localScale = minScale;
	}

	private void Update()
	{
		// The pulse runs only on quality tier 3 or lower, and only when videoButton is assigned,
		// as in Refresh.
		if(AndroidQualitySettings.Quality.Tier <= 3 && null != videoButton){
			
			// Example: from 0.5 the button grows a small step toward maxScale each frame until x
			// is 0.85 or more, then shrinks until x is 0.65 or less, and repeats.
			if(scalingDown){
				videoButton.transform.localScale = Vector3.Slerp(videoButton.transform.localScale,minScale,scaleSpeed);
				if(videoButton.transform.localScale.x <= minScale.x+capMod){
					scalingDown = false;
				}
			}else{
				videoButton.transform.localScale = Vector3.Slerp(videoButton.transform.localScale,maxScale,scaleSpeed);
				if(videoButton.transform.localScale.x >= maxScale.x-capMod){
					scalingDown = true;
				}
			}
		}

		// check to see if we are in the middle of plumming a menu asynchronously
		if (AppManager.Instance == null)
			return;

		UserData userData = AppManager.Instance.UserData;
		
		if (userData != null)
		{
			if (null != userData)
			{							
				if(null != SoftCurrency)
					SoftCurrency.text = userData.SoftCurrencyForDisplay();

				if(null != HardCurrency)
					HardCurrency.text = userData.HardCurrencyForDisplay();
				
				// The section name is upper-cased for display only; the comparisons below use
				// ShellManager's original string.
				if(null != SectionName && null != ShellManager.Instance.SectionName)
					SectionName.text = ShellManager.Instance.SectionName.ToUpper();	
			}

			// == update any help items cause we don't want superfluous Warning texts on this 
			// first time user menu items (we have already superfluous arrow texts)
			if (null == helpItem)
			{
				// If this returns null, the next Update tries again, and the null checks below
				// skip the marker meanwhile.
				helpItem = ShellManager.Instance.SetupHelpItem(MenuNavButtonHelpLocation);
			}

			bool storeNeedsHelp    = userData.DoesUserNeedBonusGameHelp();
			bool gameNeedsHelp     = userData.DoesUserNeedDraftPickHelp();
			bool playNeedsHelp     = userData.DoesUserNeedFranchisePlayerHelp();
			bool nameNeedsHelp     = userData.DoesUserNeedChangeNameHelp();
			bool resultsNeedsHelp  = userData.DoesUserNeedCollectAchievementsHelp();
			bool beforeYourTurn    = userData.DoesUserNeedMatchMeHelp();
			bool gameNorewardsHelp = userData.DoesUserNeedQuickBonusGameHelp();
			bool playoffsHelp	   = userData.DoesUserNeedPlayoffGameHelp();
			
			// Every showing branch does the same thing and each one needs SecondaryMenuOn, so the
			// chain works as: show the marker if any flag passes its section test, otherwise hide
			// it. Section tests are exact, case-sensitive strings; some need the Games or Store
			// section, others any section but Games or Stats.
			if (true == beforeYourTurn && ShellManager.Instance.SectionName != "Games" && true == ShellManager.Instance.SecondaryMenuOn)
			{
				if (null != helpItem)
					helpItem.SetActive(true);			
			}
			else if (true == storeNeedsHelp && ShellManager.Instance.SectionName == "Store" && true == ShellManager.Instance.SecondaryMenuOn)
			{
				if (null != helpItem)
					helpItem.SetActive(true);			
			}
			else if ((true == playNeedsHelp || true == gameNeedsHelp) && 
						ShellManager.Instance.SectionName == "Games" && true == ShellManager.Instance.SecondaryMenuOn)
			{
				if (null != helpItem)
					helpItem.SetActive(true);		
			}
			else if (true == nameNeedsHelp && ShellManager.Instance.SectionName == "Games" && true == ShellManager.Instance.SecondaryMenuOn)
			{
				if (null != helpItem)
					helpItem.SetActive(true);		
			}
			else if (true == resultsNeedsHelp && ShellManager.Instance.SectionName != "Stats" && true == ShellManager.Instance.SecondaryMenuOn)
			{
				if (null != helpItem)
					helpItem.SetActive(true);
			}
			else if (true == gameNorewardsHelp && ShellManager.Instance.SectionName != "Games" && true == ShellManager.Instance.SecondaryMenuOn)
			{
				if (null != helpItem)
					helpItem.SetActive(true);
			}
			else if (true == playoffsHelp && ShellManager.Instance.SectionName != "Games" && true == ShellManager.Instance.SecondaryMenuOn)
			{
				if (null != helpItem)
					helpItem.SetActive(true);
			}
			else
			{
				if (null != helpItem)
					helpItem.SetActive(false);
			}
		}
	}

    public void BuyHardCurrency()
    {
        // prevent double click
        if (!ShellManager.Instance.ProposeClick(this.gameObject.GetComponent<Collider>()))
            return;

        // Reports the click before playing the slide sound and opening the hard-currency purchase
        // dialog; BuySoftCurrency differs only in the dialog mode.
        GameAnalytics.ReportAddCurrencyButtonClicked();
        AppManager.Instance.GameSoundManager.PlayUISlide();
        IAPPopupsManager.ShowPurchaseCurrencyDialog( EDialogPurchaseCurrencyMode.HardCurrencyMode);
    }

    public void BuySoftCurrency()
    {
        // prevent double click
        if (!ShellManager.Instance.ProposeClick(this.gameObject.GetComponent<Collider>()))
            return;

        GameAnalytics.ReportAddCurrencyButtonClicked();
        AppManager.Instance.GameSoundManager.PlayUISlide();
        IAPPopupsManager.ShowPurchaseCurrencyDialog( EDialogPurchaseCurrencyMode.SoftCurrencyMode );
    }

     public void WatchVideoForHardCurrency()
    {
        // prevent double click
        if (!ShellManager.Instance.ProposeClick(this.gameObject.GetComponent<Collider>()))
            return;

		// Unlike the buy handlers, this sends no analytics report and plays the click sound rather
		// than the slide.
		AppManager.Instance.GameSoundManager.PlayUIClick();

		// show free stuff dialog instead
		IAPPopupsManager.ShowDialogGetFreeStuff();
    }

}
