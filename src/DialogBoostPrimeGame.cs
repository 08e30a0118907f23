/*
 * Sets up a pre-match dialog that compares the user's team with the opponent, shows prime event
 * data, and offers up to three offense boosts taken from configuration. Setup must run first. It
 * stores seven callbacks and fills the labels, the quality bars, the helmets and the boost entries
 * from the active game, the user data and the configuration. Each active boost entry shows either
 * a hard-currency or a soft-currency price button, and shows a video button when a Prime reward
 * video is available and the boost allows it. The button handlers run their stored callback and
 * then close the dialog. The video handlers play a video first, then either close and pass the
 * stored CVA callback to a HUD confirmation or hide the video button.
 */
using UnityEngine;
using System;

public class DialogBoostPrimeGame : UIDialog
{
	public	UILabel				TitleLabel;
	public	UILabel				Team1NameLabel;
	public	UILabel				Team2NameLabel;
	public	UILabel				VsLabel;
	public	UILabel				OKLabel;
	public	UILabel				OverallTitleLabel;
	public	GameObject			overallBarUs;
	public	GameObject			overallBarThem;
	public	GameObject			myHelmet;
	public	GameObject			opponentHelmet;

	/// <summary>
	/// Set only by Setup. Button1Action to Button3Action and UserDoneAction null-check and invoke
	/// the plain callbacks. The three CVA callbacks are never invoked here: after a successful
	/// video they are handed to HUDController.ShowCVAdsConfirm.
	/// </summary>
	private Action						_button1PressedAction;
	private Action						_button2PressedAction;
	private Action						_button3PressedAction;
	private Action						_button1PressedActionCVA;
	private Action						_button2PressedActionCVA;
	private Action						_button3PressedActionCVA;
	private Action						_userDoneAction;
	
	public PrimeEventItem 		PrimeEventItem;
	public UILabel				BoostTitleLabel;
	public UILabel				IncreaseOffenseLabel;
	public UILabel				ForThisGameLabel;
	
	/// <summary>
	/// Slot 1 of three identically shaped boost slots. Each slot has a root entry, hard and soft
	/// price buttons, a video button, three stat labels and two price labels. Setup fills each slot
	/// from the configured boost whose ID is "1", "2" or "3".
	/// </summary>
	public GameObject 			Boost1Entry;
	public GameObject 			HCButton1;
	public GameObject 			SCButton1;
	public GameObject 			CVAButton1;
	
	public UILabel				PassLabel1;
	public UILabel				RushLabel1;
	public UILabel				BlockLabel1;
	
	public UILabel				HCLabel1;
	public UILabel				SCLabel1;
	
	public GameObject 			Boost2Entry;
	public GameObject 			HCButton2;
	public GameObject 			SCButton2;
	public GameObject 			CVAButton2;
	
	public UILabel				PassLabel2;
	public UILabel				RushLabel2;
	public UILabel				BlockLabel2;
	
	public UILabel				HCLabel2;
	public UILabel				SCLabel2;
	
	public GameObject 			Boost3Entry;
	public GameObject 			HCButton3;
	public GameObject 			SCButton3;
	public GameObject 			CVAButton3;
	
	public UILabel				PassLabel3;
	public UILabel				RushLabel3;
	public UILabel				BlockLabel3;
	
	public UILabel				HCLabel3;
	public UILabel				SCLabel3;

	/// <summary>
	/// Every serialized UI reference is null-checked, so missing ones are skipped. The active game
	/// is dereferenced directly, so one must exist when Setup is called. If a handler fires before
	/// Setup, its callback is still null and it only closes the dialog.
	/// </summary>
	public void Setup ( Action button1PressedAction, Action button2PressedAction, Action button3PressedAction, Action button1PressedActionCVA, Action button2PressedActionCVA, Action button3PressedActionCVA, Action userDoneAction )
	{
		_button1PressedAction = button1PressedAction;
		_button2PressedAction = button2PressedAction;
		_button3PressedAction = button3PressedAction;
		_button1PressedActionCVA = button1PressedActionCVA;
		_button2PressedActionCVA = button2PressedActionCVA;
		_button3PressedActionCVA = button3PressedActionCVA;
		_userDoneAction = userDoneAction;

		// Title
		if ( TitleLabel != null )
		{
			TitleLabel.text = Zenmetor.Localization.Strings.GetString ( "Prime Game Matchup" );
		}
		
		GameData gamedata = AppManager.Instance.ActiveGame;
		
		// Team1NameLabel
		if ( Team1NameLabel != null )
		{
			Team1NameLabel.text = gamedata.UserTeam().Name;
		}
		
		// Team2NameLabel
		if ( Team2NameLabel != null )
		{
			Team2NameLabel.text = gamedata.OpponentTeam().Name;
		}
		
		// VsLabel
		if ( VsLabel != null )
		{
			VsLabel.text = Zenmetor.Localization.Strings.GetString ( "VS." );
		}

		if ( OKLabel != null )
		{
			OKLabel.text = Zenmetor.Localization.Strings.GetString ( "PLAY WITHOUT BOOST" );
		}

		// OverallTitleLabel
		if ( OverallTitleLabel != null )
		{
			OverallTitleLabel.text = Zenmetor.Localization.Strings.GetString ( "Overall Quality" );
		}
		
		// overallBarUs
		int overallDifference = gamedata.UserTeam().HowManyOverallCheckmarksInComparison ( gamedata.OpponentTeam() );
		// The ratio is (40 + difference) / 40, clamped to [0.08, 1.92]. For example, a difference
		// of +8 gives 48/40 = 1.2, and a difference of -40 gives 0, which clamps to 0.08. The
		// clamp takes effect once the difference passes about ±36.8.
		float defaultBarScale = 40.0f;
		float barScaleRatio = (defaultBarScale + overallDifference)/defaultBarScale;
		if ( barScaleRatio > 1.92f )
			barScaleRatio = 1.92f;
		else if ( barScaleRatio < 0.08f )
			barScaleRatio = 0.08f;

		if ( overallBarUs != null )
		{
			// Multiplies the bar's current local x scale rather than a stored base width, so each
			// further Setup call scales the bar again. Only x changes; y and z are copied
			// unchanged.
			Vector3 newScale = overallBarUs.transform.localScale;
			Vector3 newMarkerScale = new Vector3 ( );
			
			newMarkerScale.x = barScaleRatio * newScale.x;
			newMarkerScale.y = newScale.y;
			newMarkerScale.z = newScale.z;
			
			overallBarUs.transform.localScale = newMarkerScale;
			
			overallBarUs.SetActive ( true );
		}
		
		// overallBarThem
		if ( overallBarThem != null )
		{
			Vector3 newScale = overallBarThem.transform.localScale;
			Vector3 newMarkerScale = new Vector3 ( );
			
			// Uses 2 minus the ratio, so the two factors always sum to 2. With a ratio of 1.2 this
			// bar gets 0.8, keeping the total width constant when both bars start equal.
			newMarkerScale.x = (2 - barScaleRatio) * newScale.x;
			newMarkerScale.y = newScale.y;
			newMarkerScale.z = newScale.z;
			
			overallBarThem.transform.localScale = newMarkerScale;
			
			overallBarThem.SetActive ( true );
		}
		
		// myHelmet
		TeamLogoItem teamLogoItem;
		if ( myHelmet != null )
		{
			// Sets the helmet through its TeamLogoItem component, using the team's uniform and
			// name. Nothing happens if the component is absent.
			teamLogoItem = myHelmet.GetComponent<TeamLogoItem> ();
			if ( teamLogoItem != null )
			{
				teamLogoItem.Set ( gamedata.UserTeam().Uniform, gamedata.UserTeam().Name );
			}
		}
		
		// opponentHelmet
		if ( opponentHelmet != null )
		{
			teamLogoItem = opponentHelmet.GetComponent<TeamLogoItem> ();
			if ( teamLogoItem != null )
			{
				teamLogoItem.Set ( gamedata.OpponentTeam().Uniform, gamedata.OpponentTeam().Name );
			}
		}

		// Prime Event
		if ( PrimeEventItem != null )
		{
			// The prime event panel is filled only when the user has prime event data. Otherwise
			// it keeps whatever it already showed.
			UserPrimeEventData	primeData = AppManager.Instance.UserData.PrimeEventData;
			if ( primeData != null )
			{
				PrimeEventItem.Set ( primeData );
			}
		}			
		// BoostTitleLabel
		if ( BoostTitleLabel != null )
		{
			BoostTitleLabel.text = Zenmetor.Localization.Strings.GetString ( "BOOST YOUR TEAM!" );
		}

		// IncreaseOffenseLabel
		if ( IncreaseOffenseLabel != null )
		{
			IncreaseOffenseLabel.text = Zenmetor.Localization.Strings.GetString ( "INCREASE YOUR OFFENSE" );
		}
		
		// ForThisGameLabel
		if ( ForThisGameLabel != null )
		{
			ForThisGameLabel.text = Zenmetor.Localization.Strings.GetString ( "FOR THIS GAME" );
		}
		
		PrimeBoost primeBoost;
		
		// If the ID is not found or the boost is inactive, only the root entry is hidden (see the
		// else branch), and the slot's child objects keep their earlier state.
		primeBoost = AppManager.Instance.Configuration.PrimeBoosts.GetByID ( "1" );
		if ( primeBoost != null && primeBoost.Active )
		{
			// The item is active
			if ( Boost1Entry != null )
			{
				Boost1Entry.SetActive ( true );
			}
			
			// Passing improvement
			if ( primeBoost.PassingImprovement > 0 )
			{
				// Show Passing Stat
				if ( PassLabel1 != null )
				{

					// Inserts the improvement into the {0} of the localized template. An
					// improvement of 5 with the untranslated key gives "+5 PASSING". An
					// improvement of zero or less clears the label instead of showing "+0".
					PassLabel1.text = String.Format( Zenmetor.Localization.Strings.GetString ( "+{0} PASSING" ), primeBoost.PassingImprovement );
				}
			}
			else
			{
				// Hide it
				if ( PassLabel1 != null )
				{
					PassLabel1.text = String.Empty;
				}
				
			}
			
			// Rushing improvement
			if ( primeBoost.RushingImprovement > 0 )
			{
				// Show Rushing Stat
				if ( RushLabel1 != null )
				{
					RushLabel1.text = String.Format( Zenmetor.Localization.Strings.GetString ( "+{0} RUSHING" ), primeBoost.RushingImprovement );
				}
			}
			else
			{
				// Hide it
				if ( RushLabel1 != null )
				{
					RushLabel1.text = String.Empty;
				}
				
			}
			
			
			// Blocking improvement
			if ( primeBoost.BlockingImprovement > 0 )
			{
				// Show Blocking Stat
				if ( BlockLabel1 != null )
				{
					BlockLabel1.text = String.Format( Zenmetor.Localization.Strings.GetString ( "+{0} BLOCKING" ), primeBoost.BlockingImprovement );
				}
			}
			else
			{
				// Hide it
				if ( BlockLabel1 != null )
				{
					BlockLabel1.text = String.Empty;
				}
				
			}
			
			// Price
			if ( primeBoost.CurrencyType == ECurrencyType.HARD )
			{
				// Show HC Button
				if ( HCButton1 != null )
				{
					HCButton1.SetActive ( true );
				}
				
				// Show HC Price
				if ( HCLabel1 != null )
				{
					HCLabel1.text = primeBoost.Price.ToString();
				}
				
				// Hide SC Button
				if ( SCButton1 != null )
				{
					SCButton1.SetActive ( false );
				}
				
			}
			else
			{
				// Show SC Button
				if ( SCButton1 != null )
				{
					SCButton1.SetActive ( true );
				}
				
				// Show SC Price
				if ( SCLabel1 != null )
				{
					SCLabel1.text = primeBoost.Price.ToString();
				}
				
				// Hide HC Button
				if ( HCButton1 != null )
				{
					HCButton1.SetActive ( false );
				}
			}
			
			// Can we boost via CVA?
			if ( CVAButton1 != null )
			{
				// The video button appears only when a Prime reward video is available and the
				// boost has CanAcquireViaCVA set. This is checked once per Setup call, so a change
				// in video availability is not reflected until Setup runs again or a failed video
				// hides the button.
				if (AppManager.Instance.IsVideoForItemAvailable(VideoRewardType.Prime) == true && primeBoost.CanAcquireViaCVA == true)
				{
					if (CVAButton1 != null)
					{
						CVAButton1.SetActive(true);
					}
				}
				else
				{
					CVAButton1.SetActive ( false );
				}
			}
			
		}
		else
		{
			// Inactive
			if ( Boost1Entry != null )
			{
				// Hiding the root entry also hides its buttons and labels in the scene, but their
				// active flags and texts are left as they were.
				Boost1Entry.SetActive ( false );
			}
			
		}
		
		// Boost2
		primeBoost = AppManager.Instance.Configuration.PrimeBoosts.GetByID ( "2" );
		if ( primeBoost != null && primeBoost.Active )
		{
			// The item is active
			if ( Boost2Entry != null )
			{
				Boost2Entry.SetActive ( true );
			}
			
			// Passing improvement
			if ( primeBoost.PassingImprovement > 0 )
			{
				// Show Passing Stat
				if ( PassLabel2 != null )
				{
					PassLabel2.text = String.Format( Zenmetor.Localization.Strings.GetString ( "+{0} PASSING" ), primeBoost.PassingImprovement );
				}
			}
			else
			{
				// Hide it
				if ( PassLabel2 != null )
				{
					PassLabel2.text = String.Empty;
				}
				
			}
			
			// Rushing improvement
			if ( primeBoost.RushingImprovement > 0 )
			{
				// Show Rushing Stat
				if ( RushLabel2 != null )
				{
					RushLabel2.text = String.Format( Zenmetor.Localization.Strings.GetString ( "+{0} RUSHING" ), primeBoost.RushingImprovement );
				}
			}
			else
			{
				// Hide it
				if ( RushLabel2 != null )
				{
					RushLabel2.text = String.Empty;
				}
				
			}
			
			
			// Blocking improvement
			if ( primeBoost.BlockingImprovement > 0 )
			{
				// Show Blocking Stat
				if ( BlockLabel2 != null )
				{
					BlockLabel2.text = String.Format( Zenmetor.Localization.Strings.GetString ( "+{0} BLOCKING" ), primeBoost.BlockingImprovement );
				}
			}
			else
			{
				// Hide it
				if ( BlockLabel2 != null )
				{
					BlockLabel2.text = String.Empty;
				}
				
			}
			
			// Price
			if ( primeBoost.CurrencyType == ECurrencyType.HARD )
			{
				// Show HC Button
				if ( HCButton2 != null )
				{
					HCButton2.SetActive ( true );
				}
				
				// Show HC Price
				if ( HCLabel2 != null )
				{
					HCLabel2.text = primeBoost.Price.ToString();
				}
				
				// Hide SC Button
				if ( SCButton2 != null )
				{
					SCButton2.SetActive ( false );
				}
				
			}
			else
			{
				// Show SC Button
				if ( SCButton2 != null )
				{
					SCButton2.SetActive ( true );
				}
				
				// Show SC Price
				if ( SCLabel2 != null )
				{
					SCLabel2.text = primeBoost.Price.ToString();
				}
				
				// Hide HC Button
				if ( HCButton2 != null )
				{
					HCButton2.SetActive ( false );
				}
			}
			
			// Can we boost via CVA?
			if ( CVAButton2 != null )
			{
				if (AppManager.Instance.IsVideoForItemAvailable(VideoRewardType.Prime) == true && primeBoost.CanAcquireViaCVA == true)
				{
					if (CVAButton2 != null)
					{
						CVAButton2.SetActive(true);
					}
				}
				else
				{
					CVAButton2.SetActive ( false );
				}
			}
			
		}
		else
		{
			// Inactive
			if ( Boost2Entry != null )
			{
				Boost2Entry.SetActive ( false );
			}
			
		}
		
		// Boost3
		primeBoost = AppManager.Instance.Configuration.PrimeBoosts.GetByID ( "3" );
		if ( primeBoost != null && primeBoost.Active )
		{
			// The item is active
			if ( Boost3Entry != null )
			{
				Boost3Entry.SetActive ( true );
			}
			
			// Passing improvement
			if ( primeBoost.PassingImprovement > 0 )
			{
				// Show Passing Stat
				if ( PassLabel3 != null )
				{
					PassLabel3.text = String.Format( Zenmetor.Localization.Strings.GetString ( "+{0} PASSING" ), primeBoost.PassingImprovement );
				}
			}
			else
			{
				// Hide it
				if ( PassLabel3 != null )
				{
					PassLabel3.text = String.Empty;
				}
				
			}
			
			// Rushing improvement
			if ( primeBoost.RushingImprovement > 0 )
			{
				// Show Rushing Stat
				if ( RushLabel3 != null )
				{
					RushLabel3.text = String.Format( Zenmetor.Localization.Strings.GetString ( "+{0} RUSHING" ), primeBoost.RushingImprovement );
				}
			}
			else
			{
				// Hide it
				if ( RushLabel3 != null )
				{
					RushLabel3.text = String.Empty;
				}
				
			}
			
			
			// Blocking improvement
			if ( primeBoost.BlockingImprovement > 0 )
			{
				// Show Blocking Stat
				if ( BlockLabel3 != null )
				{
					BlockLabel3.text = String.Format( Zenmetor.Localization.Strings.GetString ( "+{0} BLOCKING" ), primeBoost.BlockingImprovement );
				}
			}
			else
			{
				// Hide it
				if ( BlockLabel3 != null )
				{
					BlockLabel3.text = String.Empty;
				}
				
			}
			
			// Price
			if ( primeBoost.CurrencyType == ECurrencyType.HARD )
			{
				// Show HC Button
				if ( HCButton3 != null )
				{
					HCButton3.SetActive ( true );
				}
				
				// Show HC Price
				if ( HCLabel3 != null )
				{
					HCLabel3.text = primeBoost.Price.ToString();
				}
				
				// Hide SC Button
				if ( SCButton3 != null )
				{
					SCButton3.SetActive ( false );
				}
				
			}
			else
			{
				// Show SC Button
				if ( SCButton3 != null )
				{
					SCButton3.SetActive ( true );
				}
				
				// Show SC Price
				if ( SCLabel3 != null )
				{
					SCLabel3.text = primeBoost.Price.ToString();
				}
				
				// Hide HC Button
				if ( HCButton3 != null )
				{
					HCButton3.SetActive ( false );
				}
			}
			
			// Can we boost via CVA?
			if ( CVAButton3 != null )
			{
				if (AppManager.Instance.IsVideoForItemAvailable(VideoRewardType.Prime) == true && primeBoost.CanAcquireViaCVA == true)
				{
					if (CVAButton3 != null)
					{
						CVAButton3.SetActive(true);
					}
				}
				else
				{
					CVAButton3.SetActive ( false );
				}
			}
			
		}
		else
		{
			// Inactive
			if ( Boost3Entry != null )
			{
				Boost3Entry.SetActive ( false );
			}
			
		}
		
	}

	/// <summary>
	/// The callback runs before Close, so the callback can still see and use the open dialog.
	/// Button2Action and Button3Action follow the same order for their own slots.
	/// </summary>
	public void Button1Action()
	{
		if ( _button1PressedAction != null )
		{
			_button1PressedAction.Invoke();
		}
		
		Close ();
	}
	
	public void Button2Action()
	{
		if ( _button2PressedAction != null )
		{
			_button2PressedAction.Invoke ();
		}
		
		Close ();
	}

	public void Button3Action()
	{
		if ( _button3PressedAction != null )
		{
			_button3PressedAction.Invoke();
		}
		
		Close ();
	}
	
	/// <summary>
	/// Does not close the dialog. The outcome is left to ShowCVAds1Confirm, which PlayVideoForItem
	/// calls with a success flag.
	/// </summary>
	public void CVAButton1Action()
	{
		AppManager.Instance.PlayVideoForItem(VideoRewardType.Prime, ShowCVAds1Confirm);
	}

	public void CVAButton2Action()
	{
		AppManager.Instance.PlayVideoForItem(VideoRewardType.Prime, ShowCVAds2Confirm);
	}
	
	public void CVAButton3Action()
	{
		AppManager.Instance.PlayVideoForItem(VideoRewardType.Prime, ShowCVAds3Confirm);
	}
	
	/// <summary>
	/// On success, closes this dialog first and then lets the HUD show a confirmation titled "Prime
	/// Event Boost" that carries slot 1's CVA callback. On failure, hides slot 1's video button, so
	/// another attempt needs a fresh Setup.
	/// </summary>
	private void ShowCVAds1Confirm(bool bSuccess)
	{
		if (bSuccess) 	{
			Close();
			
			HUDController.Instance.ShowCVAdsConfirm("Prime Event Boost", _button1PressedActionCVA);
		} else {
			CVAButton1.SetActive(false);	// hide it
		}
	}
	
	/// <summary>
	/// Same as ShowCVAds1Confirm, for slot 2's CVA callback and video button.
	/// </summary>
	private void ShowCVAds2Confirm(bool bSuccess)
	{
		if (bSuccess) 	{
			Close();
			
			HUDController.Instance.ShowCVAdsConfirm("Prime Event Boost", _button2PressedActionCVA);
		} else {
			CVAButton2.SetActive(false);	// hide it
		}	
	}
	
	/// <summary>
	/// Same as ShowCVAds1Confirm, for slot 3's CVA callback and video button.
	/// </summary>
	private void ShowCVAds3Confirm(bool bSuccess)
	{
		if (bSuccess) 	{
			Close();
			
			HUDController.Instance.ShowCVAdsConfirm("Prime Event Boost", _button3PressedActionCVA);
		} else {
			CVAButton3.SetActive(false);	// hide it
		}
	}
	
	/// <summary>
	/// Runs the done callback when one was supplied, then closes the dialog. No boost is involved
	/// on this path.
	/// </summary>
	public void UserDoneAction ( )
	{
		if ( _userDoneAction != null )
		{
			_userDoneAction.Invoke ( );
		}
		
		Close ();
	}
}
