/*
 * Shows one tired player as a row with roster slot, name, up to three ratings lowered by a stamina
 * penalty, a status icon and a marker on that status's energy bar segment. Set picks the penalty,
 * tint, fatigue range and bar endpoints in one switch and stores them in fields. It then calls
 * SetStaminaStatus and SetStaminaIndicator, which read those fields, so Set must run first.
 * RestorePressed hands the stored player ID to the callback given to Set.
 */
using System;
using UnityEngine;

public class RosterFatigueItem : MonoBehaviour
{
	public UILabel SlotLabel;
	public UILabel NameLabel;
	
	public UILabel Info1Title;
	public UILabel Info1Value;
	public UILabel Info2Title;
	public UILabel Info2Value;
	public UILabel Info3Title;
	public UILabel Info3Value;
	public UILabel Info4Title;
	public UILabel Info4Value;
	public UILabel Info5Title;
	public UILabel Info5Value;
	
	public GameObject StaminaStatusExhausted;
	public GameObject StaminaStatusTiring;
	public GameObject StaminaStatusGassed;
	public GameObject TiringBarStart;
	public GameObject TiringBarEnd;
	public GameObject GassedBarStart;
	public GameObject GassedBarEnd;
	public GameObject ExhaustedBarStart;
	public GameObject ExhaustedBarEnd;
	public GameObject EnergyIndicator;
	public PlayerItem playerItem;

	private float totalEnergyBarSize = 0;
	/// <summary>
	/// minFatigue, maxFatigue and the two bar markers are filled only by Set's stamina switch; for
	/// a status outside Tiring, Gassed and Exhausted they keep whatever an earlier call left, and
	/// the markers stay null on a first call.
	/// </summary>
	private float minFatigue = 0;
	private float maxFatigue = 0;
	private GameObject EnergyBarStart;
	private GameObject EnergyBarEnd;
	
	private string loadedImageName = string.Empty;
	private Texture2D loadedTexture;

	string _playerID = "";
	Action<string> _restoreAction = null;
	GameObject starRatingInstance = null;
	
	public void Set( string playerID, EStaminaStatusType stamina, Action<string> restoreAction )
	{
		playerItem.Set( playerID, EPlayerPosition.None );
		_playerID = playerID;
		_restoreAction = restoreAction;
		
		PlayerData player = AppManager.Instance.PlayerDataList.getByID( playerID );
		ERosterPositionType rosterPosition = AppManager.Instance.ActiveGame.UserTeam().RosterData.GetPosition( playerID );
		
		if ( SlotLabel != null )
		{
			SlotLabel.localizedText.Id = RosterData.GetRosterPositionAbbreviation( rosterPosition );
		}
		if ( NameLabel != null )
		{
			// The format passes through localization; its three slots are the upper-cased first
			// name, upper-cased last name and position abbreviation.
			string text = Zenmetor.Localization.Strings.GetString( "{0} {1} ({2})" );
			NameLabel.text = string.Format( text, player.Firstname.ToUpper(), player.Lastname.ToUpper(), PlayerPositions.Abbr( player.PlayerPosition ) );
		}
		
		EPlayerRatingType[] ratings = player.GetRatingsToShow( rosterPosition );
		float extraValue = 0;
		Color color = Color.white;
		
		// Each status sets a rating penalty, a text tint, the fatigue range its bar segment spans
		// and the markers bounding it: Tiring 0–10, Gassed 10–20, Exhausted 20–21, a one-unit
		// range that any fatigue past 20 fills.
		switch( stamina )
		{
		case EStaminaStatusType.Tiring:
			{
				extraValue = 1;
				color = new Color( 255.0f/255.0f, 237.0f/255.0f, 0.0f, 1.0f );
				minFatigue = 0;
				maxFatigue = Convert.ToSingle(Mathf.Abs( -10 ));
				EnergyBarStart = TiringBarStart;
				EnergyBarEnd = TiringBarEnd;
			}
			break;
		case EStaminaStatusType.Gassed:
			{
				extraValue = 2;
				color = new Color( 249.0f/255.0f, 181.0f/255.0f, 18.0f/255.0f, 1.0f );
				minFatigue = Convert.ToSingle( Mathf.Abs( -10 ) );
				maxFatigue = Convert.ToSingle(Mathf.Abs( -20 ));
				EnergyBarStart = GassedBarStart;
				EnergyBarEnd = GassedBarEnd;
			}
			break;
		case EStaminaStatusType.Exhausted:
			{
				extraValue = 4;
				color = new Color( 237.0f/255.0f, 28.0f/255.0f, 36.0f/255.0f, 1.0f );
				minFatigue = Convert.ToSingle(Mathf.Abs( -20 ));
				maxFatigue = minFatigue + 1;
				EnergyBarStart = ExhaustedBarStart;
				EnergyBarEnd = ExhaustedBarEnd;
			}
			break;
		}
		
		if ( Info1Title != null && Info1Value != null && ratings.Length > 0 )
		{
			Info1Title.text = PlayerData.GetHeaderForRatingCategory( ratings[ 0 ] ).ToUpper();
			// Ratings drop by the penalty but are floored at 1: a rating of 3 while Exhausted
			// gives max(3 − 4, 1) = 1. Only the first three ratings are written here.
			float value = Mathf.Max( player.GetValueForRatingCategory( ratings[ 0 ] ) - extraValue, 1 );
			Info1Value.text = value.ToString();
			Info1Value.color = color;
		}
		
		if ( Info2Title != null && Info2Value != null && ratings.Length > 1 )
		{
			Info2Title.text = PlayerData.GetHeaderForRatingCategory( ratings[ 1 ] ).ToUpper();
			float value = Mathf.Max( player.GetValueForRatingCategory( ratings[ 1 ] ) - extraValue, 1 );
			Info2Value.text = value.ToString();
			Info2Value.color = color;
		}
		
		if ( Info3Title != null && Info3Value != null && ratings.Length > 2 )
		{
			Info3Title.text = PlayerData.GetHeaderForRatingCategory( ratings[ 2 ] ).ToUpper();
			float value = Mathf.Max( player.GetValueForRatingCategory( ratings[ 2 ] ) - extraValue, 1 );
			Info3Value.text = value.ToString();
			Info3Value.color = color;
		}
		
		// World-space x distance between the chosen markers; it needs EnergyBarStart/End, so it
		// must follow the switch.
		totalEnergyBarSize = Mathf.Abs( EnergyBarEnd.transform.position.x - EnergyBarStart.transform.position.x );
		
		SetStaminaStatus( stamina );
		SetStaminaIndicator();
		
	}
	
	/// <summary>
	/// Exactly one status object is shown for the three known statuses; any other value hides all
	/// three.
	/// </summary>
	private void SetStaminaStatus( EStaminaStatusType currentStamina )
	{
		switch (currentStamina)
		{
		case EStaminaStatusType.Exhausted:
			StaminaStatusExhausted.SetActive ( true );
			StaminaStatusGassed.SetActive ( false );
			StaminaStatusTiring.SetActive ( false );
			break;
		case EStaminaStatusType.Gassed:
			StaminaStatusGassed.SetActive ( true );
			StaminaStatusExhausted.SetActive ( false );
			StaminaStatusTiring.SetActive ( false );
			break;
		case EStaminaStatusType.Tiring:
			StaminaStatusTiring.SetActive ( true );
			StaminaStatusExhausted.SetActive ( false );
			StaminaStatusGassed.SetActive( false );
			break;
		default:
			StaminaStatusExhausted.SetActive ( false );
			StaminaStatusGassed.SetActive( false );
			StaminaStatusTiring.SetActive ( false );
			break;
		}
	}

	private void SetStaminaIndicator()
	{
		int staminaRemaining = AppManager.Instance.ActiveGame.OffenseTeam().TeamStatusFatigueInGame.StatusOfPlayers.Get( _playerID, EPlayerStatus.StaminaRemaining );
		int staminaThisHalf = AppManager.Instance.ActiveGame.OffenseTeam().TeamStatusFatigueInGame.StatusOfPlayers.Get( _playerID, EPlayerStatus.StaminaRemainingThisHalf );
		
		// Both readings come from the offense team's in-game fatigue status, and the lower one is
		// used; fatigue is stored negative, so Abs turns it into a positive amount.
		int value = Mathf.Min( staminaRemaining, staminaThisHalf );
		float adjusted = Mathf.Abs( value ) - minFatigue;	//	Fatigue Negative
		
		// The fraction is capped at 1 but not at 0. Gassed with stamina −14 gives (14 − 10) / (20
		// − 10) = 0.4, placing the marker 40% of totalEnergyBarSize right of EnergyBarStart;
		// Exhausted with −25 gives 5/1, capped to 1.
		float lerp = Mathf.Min( adjusted / ( maxFatigue - minFatigue ), 1 );
		
		float positionX = EnergyBarStart.transform.position.x + ( totalEnergyBarSize * lerp );
		
		// Only x moves; y and z keep the marker's current world position.
		EnergyIndicator.transform.position = new Vector3( positionX, EnergyIndicator.transform.position.y, EnergyIndicator.transform.position.z );
	}
	
	/// <summary>
	/// Does nothing when Set was given no callback.
	/// </summary>
	public void RestorePressed()
	{
		if(_restoreAction != null)
			_restoreAction( _playerID );
	}
}
