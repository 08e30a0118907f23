/*
 * Holds the state of one football game between two users (both teams, the scoreboard, the turn
 * logs, the current-turn user and several progress flags) and converts it to and from a flat
 * dictionary of strings keyed by property name. ToAttributes walks a list of names, such as the
 * static lists built in the static constructor, and renders each value as text or as XML.
 * FromAttributes reverses this by reflection, choosing a parser from each property's type. The
 * query methods answer turn, offense, winner and game-over questions from Scoreboard, the two
 * teams' UserIDs and AppManager.Instance.UserData. Most of these methods expect HomeTeam,
 * VisitingTeam and Scoreboard to be set.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using Persistence;
using Persistence.Utils;
using UnityEngine;

[XmlType("GameData")]
[Serializable]
public class GameData : Serializable<GameData>
{
    #region "Properties"

    /// <summary>
    /// ID has no case in ToAttributes, so it is never written to the attribute dictionary; it comes
    /// from the ID constructor, or from FromAttributes if a dictionary carries an "ID" key.
    /// </summary>
    [XmlIgnore]
    public String ID { get; set; }
    /// <summary>
    /// FromAttributes restores any DateTime property from an integer Unix timestamp through
    /// DateUtils.FromUnixTimestamp; ToAttributes writes none of the three.
    /// </summary>
    [XmlIgnore]
    public DateTime UpdatedAt { get; set; }
    [XmlIgnore]
    public DateTime CreatedAt { get; set; }
    [XmlIgnore]
    public DateTime LiveGameExpireTime { get; set; }

    /// <summary>
    /// Once set, IsGameOverNow returns true without looking at the scoreboard; MarkComplete sets it
    /// together with UpdatedAt.
    /// </summary>
    [XmlAttribute("Complete")]
    public bool Complete { get; set; }
    /// <summary>
    /// These per-side flags drive UpdateEndOfGame, which runs the stat update only while both are
    /// false, and IsYourTurn. DidCurrentUserClaimReward returns the flag for the current user's
    /// side.
    /// </summary>
    [XmlAttribute("VisitingTeamUserDataPostGameUpdate")]
    public bool VisitingTeamUserDataPostGameUpdate { get; set; }
    [XmlAttribute("HomeTeamUserDataPostGameUpdate")]
    public bool HomeTeamUserDataPostGameUpdate { get; set; }
    /// <summary>
    /// Unlike their post-game counterparts these are XML elements, not attributes;
    /// IsPrimeEventBattingBoostChoiceAllowed reads the home team's flag.
    /// </summary>
    [XmlElement("VisitingTeamUserDataFirstTurnUpdate")]
    public bool VisitingTeamUserDataFirstTurnUpdate { get; set; }
    [XmlElement("HomeTeamUserDataFirstTurnUpdate")]
    public bool HomeTeamUserDataFirstTurnUpdate { get; set; }

    [XmlAttribute("OpponentFacebookName")]
    public String OpponentFacebookName { get; set; }
    [XmlAttribute("UserFacebookName")]
    public String UserFacebookName { get; set; }

    /// <summary>
    /// ToAttributes writes both teams, the scoreboard and the two logs with ToXML; FromAttributes
    /// reads them back through a FromXML method found on the property's type.
    /// </summary>
    [XmlElement("VisitingTeam")]
    public TeamData VisitingTeam { get; set; }
    [XmlElement("HomeTeam")]
    public TeamData HomeTeam { get; set; }
    [XmlElement("Scoreboard")]
    public ScoreboardData Scoreboard { get; set; }
    [XmlElement("LastTurnLog")]
    public DriveRecapLogEntry LastTurnLog { get; set; }
    [XmlElement("CurrentTurnLog")]
    public DriveRecapLogEntry CurrentTurnLog { get; set; }

    /// <summary>
    /// Holds the user ID of the side that resigned. ToMetaData and DidCurrentUserWon compare it
    /// with each team's UserID to decide the winner before looking at scores.
    /// </summary>
    [XmlAttribute("ResignedBy")]
    public String ResignedBy { get; set; }
    [XmlAttribute("Matchup")]
    public MatchType Matchup { get; set; }
    [XmlAttribute("NeedToExpireFor")]
    public String NeedToExpireFor { get; set; }
    [XmlAttribute("UseHandicaps")]
    public bool UseHandicaps { get; set; }
    [XmlAttribute("IsFacebookFriend")]
    public bool IsFacebookFriend { get; set; }
    [XmlAttribute("CompetitionID")]
    public String CompetitionID { get; set; }

    [XmlAttribute("SecondsAfterCreatedAtToAutoExpire")]
    public double SecondsAfterCreatedAtToAutoExpire { get; set; }

    /// <summary>
    /// NextTurnUserID returns this value unchanged, and OffenseTeam, DefenseTeam and
    /// GetDeltaScoreForOffense all derive from it.
    /// </summary>
    [XmlAttribute("UserIDCurrentTurn")]
    public String UserIDCurrentTurn { get; set; }

    [XmlAttribute("GameStateToResumeTo")]
    public EGameState GameStateToResumeTo { get; set; }
    [XmlAttribute("PostPlaySavePlayState")]
    public EPlayState PostPlaySavePlayState { get; set; }
    [XmlAttribute("strIDWhoReceivedFirstHalfKickoff")]
    public String strIDWhoReceivedFirstHalfKickoff{get;set;}

    [XmlAttribute("GameShouldBeDeleted")]
    public bool GameShouldBeDeleted { get; set; }

    /// <summary>
    /// These three have no Xml attribute and appear in no attribute list, so ToAttributes never
    /// writes them; an XmlSerializer still writes public read/write properties like these as
    /// elements under their own names.
    /// </summary>
    public int TutorialStep { get; set; }
	public bool IsDirtyAndNeedsSave { get; set; }
    public bool DataSavedOnInterception { get; set; }    
    #endregion
    #region "Methods"
	/// <summary>
	/// 365 days × 86,400 seconds = 31,536,000 seconds.
	/// </summary>
	public static double DefaultAutoExpirationSeconds
	{
		get
		{
			TimeSpan ts = new TimeSpan( 365, 0, 0, 0 );
            return ts.TotalSeconds; 
		}
	}
	
	/// <summary>
	/// 2 × 60 × 60 = 7,200 seconds, which is two hours.
	/// </summary>
	public static double LiveGameAutoExpirationSeconds
	{
		get
		{
			return 2*60*60;
		}
	}
	
	/// <summary>
	/// The timestamp comes from AppManager's clock, not DateTime.Now, so it follows whatever time
	/// source the app uses.
	/// </summary>
	public void MarkComplete()
	{
		Complete = true;
        UpdatedAt = AppManager.Instance.CurrentDateTime();
	}
	
	public GameData(String ID)
	{
		this.ID = ID;
	}
	
	/// <summary>
	/// XmlSerializer needs a public parameterless constructor to create instances; NewGame also
	/// uses it and leaves ID null.
	/// </summary>
	public GameData()
	{
	}

	/// <summary>
	/// A game about to start: the user's team visits, the opponent's is at home, the clock is at
	/// the start of the first quarter and the user has the first turn, from the pre-game matchup.
	/// </summary>
	public static GameData NewGame(MatchType matchType, TeamData userTeam, TeamData opponentTeam, String competitionID)
	{
		// userTeam must be non-null, because its UserID is read below. Every flag stays false and
		// ResignedBy stays null.
		GameData game = new GameData();
		game.Matchup = matchType;
		game.VisitingTeam = userTeam;
		game.HomeTeam = opponentTeam;
		game.Scoreboard = new ScoreboardData();
		game.Scoreboard.ResetForBeginningOfQuarter(1, false, false);
		game.CompetitionID = competitionID;
		game.SecondsAfterCreatedAtToAutoExpire = DefaultAutoExpirationSeconds;
		game.UserIDCurrentTurn = userTeam.UserID;
		game.GameStateToResumeTo = EGameState.PreGameMatchup;
		return game;
	}
	
	/// <summary>
	/// These lists are the name sets passed to ToAttributes. AllSavableGameAttributes names exactly
	/// the 24 properties that the switch there handles. The Most and Less important lists are
	/// subsets of it with 5 and 4 names.
	/// </summary>
	public static List<String> AllSavableGameAttributes;
	public static List<String> MostImportantGameAttributes;
	public static List<String> LessImportantGameAttributes;
	/// <summary>
	/// The two user lists name no GameData property. The live-game list is the game list plus
	/// MiscUserData.
	/// </summary>
	public static List<String> UserAttributesForGame;
    public static List<String> UserAttributesForLiveGame;
	/// <summary>
	/// A static constructor runs once, before the type is first used, so the lists are filled
	/// before any code can read them.
	/// </summary>
	static GameData()
	{
	    AllSavableGameAttributes = new List<String>();
	    AllSavableGameAttributes.Add("Complete");
	    AllSavableGameAttributes.Add("VisitingTeamUserDataPostGameUpdate");
	    AllSavableGameAttributes.Add("HomeTeamUserDataPostGameUpdate");
        AllSavableGameAttributes.Add("VisitingTeamUserDataFirstTurnUpdate");
        AllSavableGameAttributes.Add("HomeTeamUserDataFirstTurnUpdate");
	    AllSavableGameAttributes.Add("UserFacebookName");
	    AllSavableGameAttributes.Add("OpponentFacebookName");
	    AllSavableGameAttributes.Add("VisitingTeam");
	    AllSavableGameAttributes.Add("HomeTeam");
	    AllSavableGameAttributes.Add("Scoreboard");
	    AllSavableGameAttributes.Add("LastTurnLog");
	    AllSavableGameAttributes.Add("CurrentTurnLog");
	    AllSavableGameAttributes.Add("ResignedBy");
	    AllSavableGameAttributes.Add("Matchup");
	    AllSavableGameAttributes.Add("NeedToExpireFor");
	    AllSavableGameAttributes.Add("UseHandicaps");
	    AllSavableGameAttributes.Add("IsFacebookFriend");
		AllSavableGameAttributes.Add("CompetitionID");
	    AllSavableGameAttributes.Add("SecondsAfterCreatedAtToAutoExpire");
	    AllSavableGameAttributes.Add("UserIDCurrentTurn");
	    AllSavableGameAttributes.Add("GameStateToResumeTo");
	    AllSavableGameAttributes.Add("PostPlaySavePlayState");
        AllSavableGameAttributes.Add("strIDWhoReceivedFirstHalfKickoff");
	    AllSavableGameAttributes.Add("GameShouldBeDeleted");
		
		MostImportantGameAttributes = new List<String>();
	    MostImportantGameAttributes.Add("Complete");
	    MostImportantGameAttributes.Add("Scoreboard");
	    MostImportantGameAttributes.Add("UserIDCurrentTurn");
	    MostImportantGameAttributes.Add("GameStateToResumeTo");
	    MostImportantGameAttributes.Add("PostPlaySavePlayState");
		
		LessImportantGameAttributes = new List<String>();
	    LessImportantGameAttributes.Add("VisitingTeam");
	    LessImportantGameAttributes.Add("HomeTeam");
	    LessImportantGameAttributes.Add("LastTurnLog");
	    LessImportantGameAttributes.Add("CurrentTurnLog");
		
		UserAttributesForGame = new List<String>();
		UserAttributesForGame.Add("RosterData");
		UserAttributesForGame.Add("FranchiseRosterData");
		UserAttributesForGame.Add("UpgradesOwned");
		UserAttributesForGame.Add("Gameplan");
        UserAttributesForGame.Add("ActiveUniformID");
		UserAttributesForGame.Add("UserProgressionData");

        UserAttributesForLiveGame = new List<String>();
		UserAttributesForLiveGame.Add("RosterData");
		UserAttributesForLiveGame.Add("FranchiseRosterData");
		UserAttributesForLiveGame.Add("UpgradesOwned");
		UserAttributesForLiveGame.Add("Gameplan");
        UserAttributesForLiveGame.Add("ActiveUniformID");
		UserAttributesForLiveGame.Add("UserProgressionData");
        UserAttributesForLiveGame.Add("MiscUserData");
	}
	
	#region Serialization
	/// <summary>
	/// The output follows the order of attributeNames. bool and enum values are written by name,
	/// for example "True" and "PreGameMatchup". Nested objects are written as XML strings. A null
	/// value is left out entirely rather than written as an empty string. A name repeated in the
	/// input makes Dictionary.Add throw ArgumentException.
	/// </summary>
	public Dictionary<String, String> ToAttributes(List<String> attributeNames)
	{
	    Dictionary<String, String> gameAttributes = new Dictionary<String, String>();

        foreach(String attributeName in attributeNames)
        {
            // A value that stays null marks the name as skipped when the result is built below.
            String valueToSave = null;

            switch (attributeName)
            {
            	case("Complete"):
            		valueToSave = Complete.ToString();
            		break;
            	case("VisitingTeamUserDataPostGameUpdate"):
            		valueToSave = VisitingTeamUserDataPostGameUpdate.ToString();
            		break;
            	case("HomeTeamUserDataPostGameUpdate"):
            		valueToSave = HomeTeamUserDataPostGameUpdate.ToString();
            		break;
                case("VisitingTeamUserDataFirstTurnUpdate"):
                    valueToSave = VisitingTeamUserDataFirstTurnUpdate.ToString();
                    break;
            	case("HomeTeamUserDataFirstTurnUpdate"):
            		valueToSave = HomeTeamUserDataFirstTurnUpdate.ToString();
            		break;
            	// The null check is needed because calling ToString on a null string would throw.
            	case("OpponentFacebookName"):
            		if (OpponentFacebookName != null)
            			valueToSave = OpponentFacebookName.ToString();
            		break;
            	case("UserFacebookName"):
            		if (UserFacebookName != null)
            			valueToSave = UserFacebookName.ToString();
            		break;
            	// Nested objects are stored as their XML text, and FromAttributes parses them back
            	// with the type's FromXML.
            	case("VisitingTeam"):
            		if (VisitingTeam != null)
            			valueToSave = VisitingTeam.ToXML();
            		break;
            	case("HomeTeam"):
            		if (HomeTeam != null)
            			valueToSave = HomeTeam.ToXML();
            		break;
            	case("Scoreboard"):
            		if (Scoreboard != null)
            			valueToSave = Scoreboard.ToXML();
            		break;
            	case("LastTurnLog"):
					if (LastTurnLog != null)
						valueToSave = LastTurnLog.ToXML();
            		break;
            	case("CurrentTurnLog"):
					if (CurrentTurnLog != null)
						valueToSave = CurrentTurnLog.ToXML();
            		break;
				// Plain string properties are assigned as they are, so a null here simply omits
				// the key.
				case("ResignedBy"):
					valueToSave = ResignedBy;
					break;
				case("Matchup"):
					valueToSave = Matchup.ToString();
					break;
				case("NeedToExpireFor"):
					valueToSave = NeedToExpireFor;
					break;
				case("UseHandicaps"):
					valueToSave = UseHandicaps.ToString();
					break;
				case("IsFacebookFriend"):
					valueToSave = IsFacebookFriend.ToString();
					break;
            case ("CompetitionID"):
                valueToSave = CompetitionID;
                break;
				case("SecondsAfterCreatedAtToAutoExpire"):
					valueToSave = SecondsAfterCreatedAtToAutoExpire.ToString();
					break;
				case("UserIDCurrentTurn"):
					valueToSave = UserIDCurrentTurn;
					break;
				case("GameStateToResumeTo"):
					valueToSave = GameStateToResumeTo.ToString();
					break;
				case("PostPlaySavePlayState"):
					valueToSave = PostPlaySavePlayState.ToString();
					break;
            case ("strIDWhoReceivedFirstHalfKickoff"):
		            valueToSave = strIDWhoReceivedFirstHalfKickoff;
                          break;
				case("GameShouldBeDeleted"):
                    valueToSave = GameShouldBeDeleted.ToString();
                    break;
            	// A name with no case logs an error and adds nothing. A new savable property
            	// therefore needs both a case here and an entry in AllSavableGameAttributes.
            	default:
                    Debug.LogError("GenerateGameAttributes: Please update this function when adding an attribute to GameData");
            		break;
            }
               	
            // Example: with ["Complete", "ResignedBy"], Complete false and ResignedBy null, the
            // result is {"Complete": "False"}.
            if (valueToSave != null)
            	gameAttributes.Add(attributeName, valueToSave);
        }
	    return gameAttributes;
	}
	
	/// <summary>
	/// Each key must equal a property name. The setter is found through its "set_" method name, and
	/// the conversion is chosen from the property type in a fixed order: a FromXML reader first,
	/// then enum, string, Int32, Int64, Boolean, DateTime and Double. Properties not named in the
	/// dictionary keep their current values.
	/// </summary>
	public void FromAttributes(Dictionary<String, String> gameAttributes)
	{
		Type gameDataType = GetType ();
		PropertyInfo[] info = gameDataType.GetProperties (BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
		
		foreach (KeyValuePair<String, String> gameAttribute in gameAttributes) 
		{
			// If we're not setting anything, don't set it.
			if (gameAttribute.Key == null || gameAttribute.Value == String.Empty)
				continue;
			// Any exception in lookup or conversion is logged with the key and the raw value, and
			// the loop moves on to the next pair, so one bad entry leaves the others applied.
			try
			{
				// GetMethod returns null when no public setter has this name; invoking it then
				// throws, and the catch below handles that.
				MethodInfo propertySetter = gameDataType.GetMethod("set_" + gameAttribute.Key);
				// Single throws InvalidOperationException when no property has this exact,
				// case-sensitive name.
				PropertyInfo propertyInfo = info.Single(i => i.Name.Equals(gameAttribute.Key));
				
				Type propertyType = propertyInfo.PropertyType;
				// The reader is invoked with a null target, so it must be a static method that
				// takes the string. This is the counterpart of the ToXML calls in ToAttributes.
				MethodInfo reader = propertyType.GetMethod("FromXML", BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
				if (reader != null)
				{
					// If we know how to unserialize the object in question, we'll go ahead and do that.
					propertySetter.Invoke(this, new object[]{reader.Invoke(null, new object[]{gameAttribute.Value})});
				}
				else if (propertyType.IsEnum)
				{
					// If the property is an enum, we can just get that value from the enum.
					propertySetter.Invoke(this, new object[]{Enum.Parse(Type.GetType(propertyType.Name), gameAttribute.Value)});
				}
				else if (propertyType.Name.Equals(TypeCode.String.ToString()))
				{
					// Type names are compared with TypeCode names, so "String" matches
					// System.String.
					propertySetter.Invoke(this, new object[]{gameAttribute.Value.ToString()});
				}
                else if (propertyType.Name.Equals(TypeCode.Int32.ToString()))
				{
					// Convert.ChangeType parses with the current culture, and a non-numeric value
					// throws FormatException, which the catch block logs.
					propertySetter.Invoke(this, new object[]{Convert.ChangeType(gameAttribute.Value, TypeCode.Int32)});
				}
                else if (propertyType.Name.Equals(TypeCode.Int64.ToString()))
				{
					propertySetter.Invoke(this, new object[]{Convert.ChangeType(gameAttribute.Value, TypeCode.Int64)});
				}
				else if (propertyType.Name.Equals(TypeCode.Boolean.ToString()))
				{
					// Boolean parsing accepts "True" and "False" in any case, which covers the
					// output of bool.ToString in ToAttributes.
					propertySetter.Invoke(this, new object[]{Convert.ChangeType(gameAttribute.Value, TypeCode.Boolean)});
				}
				else if (propertyType.Name.Equals(TypeCode.DateTime.ToString()))
				{
					propertySetter.Invoke(this, new object[]{DateUtils.FromUnixTimestamp(Convert.ToInt64(gameAttribute.Value))});
				}
                else if (propertyType.Name.Equals(TypeCode.Double.ToString()))
				{
					propertySetter.Invoke(this, new object[]{Convert.ToDouble(gameAttribute.Value)});
				}
				else
				{
					// Any other property type is logged and left unchanged.
					Debug.LogError(gameAttribute.Key + " is not converted!");
				}
			}
			catch (Exception e)
			{
				Debug.LogError("Error processing " + gameAttribute.Key + " : " + e.Message);
                Debug.LogError("Data: " + gameAttribute.Value);
			}
		}
	}

	/// <summary>
	/// Copies a summary of names, colors, flags, the clock and a winner into a GameMetaData. It
	/// needs VisitingTeam, HomeTeam, both Uniforms and Scoreboard to be non-null.
	/// </summary>
	public GameMetaData ToMetaData()
	{
		GameMetaData metaData = new GameMetaData();
		metaData.ID = this.ID;
		metaData.VisitingTeamName = this.VisitingTeam.Name;
		metaData.HomeTeamName = this.HomeTeam.Name;
	    metaData.OpponentFacebookName = this.OpponentFacebookName;
	    metaData.UserFacebookName = this.UserFacebookName;
	    metaData.IsFacebookFriend = this.IsFacebookFriend;
		metaData.VisitingTeamUserID = this.VisitingTeam.UserID;
		metaData.VisitingTeamPrimaryDarkColor = this.VisitingTeam.Uniform.PrimaryDarkColor;
		metaData.VisitingTeamPrimaryLightColor = this.VisitingTeam.Uniform.PrimaryLightColor;
		metaData.VisitingTeamHelmetGeneralColor = this.VisitingTeam.Uniform.HelmetGeneralColor;
		metaData.VisitingTeamHelmetStripeColor = this.VisitingTeam.Uniform.HelmetLine1Color;
		metaData.VisitingTeamHelmetStripeOuterColor = this.VisitingTeam.Uniform.HelmetLine2Color;
		metaData.VisitingTeamHelmetLogoColor = this.VisitingTeam.Uniform.HelmetLogoColor;
		// The override color is copied only when it is non-empty, so otherwise the metadata keeps
		// its own value.
		if(!string.IsNullOrEmpty(this.VisitingTeam.Uniform.HelmetLogoOverrideColorForUI))
            metaData.VisitingTeamHelmetLogoOverrideColorForUI = this.VisitingTeam.Uniform.HelmetLogoOverrideColorForUI;
		metaData.VisitingTeamHelmetCageColor = this.VisitingTeam.Uniform.HelmetGuardColor;
		
		metaData.HomeTeamPrimaryDarkColor = this.HomeTeam.Uniform.PrimaryDarkColor;
		metaData.HomeTeamPrimaryLightColor = this.HomeTeam.Uniform.PrimaryLightColor;
		metaData.HomeTeamHelmetGeneralColor = this.HomeTeam.Uniform.HelmetGeneralColor;
		metaData.HomeTeamHelmetStripeColor = this.HomeTeam.Uniform.HelmetLine1Color;
		metaData.HomeTeamHelmetStripeOuterColor = this.HomeTeam.Uniform.HelmetLine2Color;
        metaData.HomeTeamHelmetLogoColor = this.HomeTeam.Uniform.HelmetLogoColor;
        if (!string.IsNullOrEmpty(this.HomeTeam.Uniform.HelmetLogoOverrideColorForUI))
            metaData.HomeTeamHelmetLogoOverrideColorForUI = this.HomeTeam.Uniform.HelmetLogoOverrideColorForUI;
		metaData.HomeTeamHelmetCageColor = this.HomeTeam.Uniform.HelmetGuardColor;
		
		metaData.HomeTeamUserID = this.HomeTeam.UserID;
		metaData.Complete = this.Complete;
		metaData.GameShouldBeDeleted = this.GameShouldBeDeleted;
		metaData.UpdatedAt = this.UpdatedAt;
		metaData.ResignedBy = this.ResignedBy;
		metaData.NeedToExpireFor = this.NeedToExpireFor;
		metaData.Matchup = this.Matchup;
		metaData.iQuarter = this.Scoreboard.iQuarter;
		metaData.iMinutesLeft = this.Scoreboard.iMinutesLeft;
		metaData.iSecondsLeft = this.Scoreboard.iSecondsLeft;
		metaData.VisitingTeamUserDataPostGameUpdate = this.VisitingTeamUserDataPostGameUpdate;
		metaData.HomeTeamUserDataPostGameUpdate = this.HomeTeamUserDataPostGameUpdate;
		metaData.VisitingTeamDivisionRank = this.VisitingTeam.DivisionRank;
		metaData.HomeTeamDivisionRank = this.HomeTeam.DivisionRank;
		metaData.CompetitionID = this.CompetitionID;

		metaData.SecondsAfterCreatedAtToAutoExpire = this.SecondsAfterCreatedAtToAutoExpire;
		
		// A resignation decides first: if the home user resigned the visitor wins, and any other
		// resigner makes the home team the winner. Without one, a strictly higher score wins only
		// when Complete is true. A tie or an unfinished game gives "". Example: Complete, home 21
		// and visiting 17, no resignation, so WinnerID is HomeTeam.UserID.
		if (this.ResignedBy != null)
		{
			if (this.ResignedBy == HomeTeam.UserID)
				metaData.WinnerID = this.VisitingTeam.UserID;
			else
				metaData.WinnerID = this.HomeTeam.UserID;
		}
		else if (this.Scoreboard.HomeTeamScore > this.Scoreboard.VisitingTeamScore && Complete)
		{
			metaData.WinnerID = this.HomeTeam.UserID;
		}
		else if (this.Scoreboard.VisitingTeamScore > this.Scoreboard.HomeTeamScore && Complete)
		{
			metaData.WinnerID = this.VisitingTeam.UserID;
		}
		else
		{
			metaData.WinnerID = "";
		}
		
		metaData.UserNextTurnID = this.NextTurnUserID ();
		
		return metaData;
	}
	#endregion

	/// <summary>
	/// Any ID other than the home user's, including one that matches neither team, returns the home
	/// team's user ID.
	/// </summary>
	public String OpponentID(String myID)
	{
		if (myID == this.HomeTeam.UserID)
			return VisitingTeam.UserID;
        return HomeTeam.UserID;
	}
	
	public String OpponentTeamName(String myID)
	{
		if (myID == this.HomeTeam.UserID)
			return VisitingTeam.Name;
        return HomeTeam.Name;
	}
	
	/// <summary>
	/// A local user who matches neither team is treated as the home side.
	/// </summary>
	public TeamData UserTeam()
	{
        if (AppManager.Instance.UserData.ID == VisitingTeam.UserID)
            return VisitingTeam;
        return HomeTeam;
	}
	
	/// <summary>
	/// This compares object references with the result of UserTeam, so it always returns the other
	/// TeamData instance.
	/// </summary>
	public TeamData OpponentTeam()
	{
        if (UserTeam() == HomeTeam)
            return VisitingTeam;
        return HomeTeam;
	}
	
	/// <summary>
	/// When UserIDCurrentTurn matches neither team, the home team counts as the offense and the
	/// visiting team as the defense.
	/// </summary>
	public TeamData OffenseTeam()
	{
		if (NextTurnUserID () == VisitingTeam.UserID)
            return VisitingTeam;
        return HomeTeam;
	}
	
	public TeamData DefenseTeam()
	{
		if (NextTurnUserID () == VisitingTeam.UserID)
            return HomeTeam;
        return VisitingTeam;
	}

        
	public String NextTurnUserID()
	{
		return this.UserIDCurrentTurn;
	}
	
	/// <summary>
	/// After the game is complete this returns true unless the local user's post-game flag is
	/// already set, or neither flag is set and the local user is the one who resigned. Example:
	/// Complete, home flag false, visiting flag true, local user at home, so the result is true.
	/// Before completion only UserIDCurrentTurn decides.
	/// </summary>
	public bool IsYourTurn()
	{
		UserData userData = AppManager.Instance.UserData;
        if (Complete)
        {
            //Post game animations happen after turns exist.
            if (HomeTeamUserDataPostGameUpdate && HomeTeam.UserID == userData.ID)
                return false;
            else if (VisitingTeamUserDataPostGameUpdate && VisitingTeam.UserID == userData.ID)
                return false;
            else if (!HomeTeamUserDataPostGameUpdate && !VisitingTeamUserDataPostGameUpdate && ResignedBy != null && userData.ID.Equals(ResignedBy))
                return false;
        	
            return true;
        }
        else
        {
        	if (UserIDCurrentTurn == userData.ID)
        		return true;
        	return false;
        }
	}
	
	/// <summary>
	/// Any user who is not the home user is treated as the visitor.
	/// </summary>
	public bool DidCurrentUserClaimReward()
	{
		if (AppManager.Instance.UserData.ID.Equals(HomeTeam.UserID))
			return HomeTeamUserDataPostGameUpdate;
		else
			return VisitingTeamUserDataPostGameUpdate;
	}
	
	/// <summary>
	/// This returns false until IsGameOverNow is true. A resignation by either side decides before
	/// the score does, and a tied score returns false for both users.
	/// </summary>
	public bool DidCurrentUserWon()
	{
		if (!IsGameOverNow ())
			return false;
		
		if (IsCurrentUserVisitingTeam ())
		{
			if (ResignedBy == VisitingTeam.UserID)
				return false;
			else if (ResignedBy == HomeTeam.UserID)
				return true;
			else if (Scoreboard.VisitingTeamScore > Scoreboard.HomeTeamScore)
				return true;
			else
				return false;
		}
		else
		{
			if (ResignedBy == HomeTeam.UserID)
				return false;
			else if (ResignedBy == VisitingTeam.UserID)
				return true;
			else if (Scoreboard.HomeTeamScore > Scoreboard.VisitingTeamScore)
				return true;
			else
				return false;
		}
	}
	
	public bool IsCurrentUserVisitingTeam()
	{
		if (AppManager.Instance.UserData.ID.Equals(VisitingTeam.UserID))
			return true;
		else
			return false;
	}        
	
	/// <summary>
	/// Rematches are allowed only for the Friend, RandomOpponent and Rematch match types.
	/// </summary>
	public bool IsRematchAllowed()
	{
		if (this.Matchup == MatchType.Friend || this.Matchup == MatchType.RandomOpponent || this.Matchup == MatchType.Rematch)
			return true;
		else
			return false;
	}
	
	public bool IsHandicapChoiceAllowed()
	{
        bool result = false;
		return result;
	}
	
	/// <summary>
	/// This is true only in PrimeEventSimulation games before the home team's first-turn update
	/// flag is set.
	/// </summary>
	public bool IsPrimeEventBattingBoostChoiceAllowed()
	{
		bool result = false;
        if (this.Matchup == MatchType.PrimeEventSimulation && this.HomeTeamUserDataFirstTurnUpdate== false )
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// A positive result means the local user leads. Example: home 14, visiting 10 gives 4 for the
	/// home user and -4 for the visitor.
	/// </summary>
	public int GetDeltaScoreForLocalUser()
	{
		int result;
		if (HomeTeam.UserID == AppManager.Instance.UserData.ID)
		{
			result = Scoreboard.HomeTeamScore - Scoreboard.VisitingTeamScore;
		}
		else
		{
			result = Scoreboard.VisitingTeamScore - Scoreboard.HomeTeamScore;
		}
		return result;
	}

	/// <summary>
	/// The difference is taken from the side of the user whose turn it is. With home 14, visiting
	/// 10 and the visitor on turn, the result is -4.
	/// </summary>
	public int GetDeltaScoreForOffense()
	{
		int result;
		if (HomeTeam.UserID == NextTurnUserID())
		{
			result = this.Scoreboard.HomeTeamScore - this.Scoreboard.VisitingTeamScore;
		}
		else
		{
			result = this.Scoreboard.VisitingTeamScore - this.Scoreboard.HomeTeamScore;
		}
		return result;
	}

    public void UpdateStartOfTurn()
    {
    }

    public void UpdateEndOfTurn()
    {
    }

	/// <summary>
	/// The player-stat update runs only while neither side's post-game flag is set.
	/// </summary>
	public void UpdateEndOfGame()
    {
        if (!VisitingTeamUserDataPostGameUpdate && !HomeTeamUserDataPostGameUpdate)
        {
            UpdateEndOfGamePlayerStats();
        }
    }

    private void UpdateEndOfGamePlayerStats()
    {
    }

	/// <summary>
	/// CollegeOT games use the game-over test instead. Otherwise the quarter ends only at 0:00 on
	/// the clock, and a Touchdown play keeps it open unless it is a two-point conversion attempt or
	/// the quarter is past 4. Example: 0:00, Touchdown, quarter 2, no conversion attempt, so the
	/// result is false.
	/// </summary>
	public bool IsQuarterLegallyOverNow(EPlayState playState)
	{
		if (this.Matchup == MatchType.CollegeOT)
		{
			return IsCollegeOTGameOverNow();
		}

		bool result = false;
		bool bTouchdownHasHappenedToEndQuarter;
		if (playState != EPlayState.Touchdown || this.Scoreboard.bThisIsATwoPointConversionAttempt || this.Scoreboard.iQuarter > 4)
		{
			// If we're playing a two point conversion now, a touchdown immediately after a quarter could have brought us
			// here, but that doesn't change the fact that the quarter is over.
			bTouchdownHasHappenedToEndQuarter = true;
		}
		else
		{
			bTouchdownHasHappenedToEndQuarter = false;
		}
		
		if (this.Scoreboard.iMinutesLeft <= 0 && this.Scoreboard.iSecondsLeft <= 0)
		{
			if (bTouchdownHasHappenedToEndQuarter)
			{
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// A complete game is always over, and CollegeOT games defer to IsCollegeOTGameOverNow.
	/// Otherwise the game can end only after quarter 4 with unequal scores, unless it is the half's
	/// first drive and the margin is exactly 3. bDrivesAreAboutToIncrement counts the coming drive
	/// first. Example: quarter 5, 20–17, 1 drive so far gives false; 2 drives gives true; 0 drives
	/// with the flag set counts as 1 and also gives false.
	/// </summary>
	public bool IsGameOverNow(bool bDrivesAreAboutToIncrement = false)
	{
		bool result = false;
		if (this.Complete)
		{
			result = true;
		}
		else
		{
			if (this.Matchup == MatchType.CollegeOT)
			{
				result = IsCollegeOTGameOverNow();
			}
			else
			{
				if (this.Scoreboard.iQuarter > 4 && this.Scoreboard.VisitingTeamScore != this.Scoreboard.HomeTeamScore)
				{
					int drivesSoFarThisHalf = this.Scoreboard.iDrivesSoFarThisHalf;
					if (bDrivesAreAboutToIncrement)
					{
						drivesSoFarThisHalf++;
					}
					if (drivesSoFarThisHalf == 1 && (this.Scoreboard.VisitingTeamScore - this.Scoreboard.HomeTeamScore == 3 || this.Scoreboard.VisitingTeamScore - this.Scoreboard.HomeTeamScore == -3))
					{
						result = false;
					}
					else
					{
						result = true;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// A tie never ends the game. With unequal scores it is over once both sides have finished
	/// their turns, or once one side has finished and the side still to play already leads.
	/// Example: visiting side done, home side not, home leads 7–0, so the result is true.
	/// </summary>
	public bool IsCollegeOTGameOverNow()
	{
		bool result = false;
		if (this.Matchup == MatchType.CollegeOT && this.Scoreboard.HomeTeamScore != this.Scoreboard.VisitingTeamScore)
		{
			if (this.Scoreboard.bVisitingTeamTurnCompleteInCollegeOT && this.Scoreboard.bHomeTeamTurnCompleteInCollegeOT)
			{
				result = true;
			}
			else
			{
				if (this.Scoreboard.bHomeTeamTurnCompleteInCollegeOT && !this.Scoreboard.bVisitingTeamTurnCompleteInCollegeOT && this.Scoreboard.VisitingTeamScore > this.Scoreboard.HomeTeamScore)
				{
					result = true;
				}
				else
				{
					if (this.Scoreboard.bVisitingTeamTurnCompleteInCollegeOT && !this.Scoreboard.bHomeTeamTurnCompleteInCollegeOT && this.Scoreboard.HomeTeamScore > this.Scoreboard.VisitingTeamScore)
					{
						result = true;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// The current log wins if it has any plays; otherwise the last log, unless excluded; otherwise
	/// null.
	/// </summary>
	public DriveRecapLogEntry GetDriveRecapLogEntryToDisplay(bool bExcludeLastTurn = false)
	{
		if (this.CurrentTurnLog != null && this.CurrentTurnLog.Plays != null && this.CurrentTurnLog.Plays.Count > 0)
		{
			return this.CurrentTurnLog;
		}
		if (this.LastTurnLog != null && !bExcludeLastTurn && this.LastTurnLog.Plays != null && this.LastTurnLog.Plays.Count > 0)
		{
			return this.LastTurnLog;
		}
		return null;
	}

	/// <summary>
	/// Only when the next turn belongs to the opponent of the local user's team, and only for the
	/// six simulation match types. Tutorial games and every other type return false.
	/// </summary>
	public bool ShouldNextTurnBeAutoplayedDueToGameType()
	{
		bool result = false;
		if (this.NextTurnUserID() != this.UserTeam().UserID)
		{
			MatchType matchup = this.Matchup;
			switch (matchup)
			{
			case MatchType.Tutorial:
				break;
			case MatchType.Simulation:
			case MatchType.PlayoffSimulation:
			case MatchType.TournamentSimulation:
			case MatchType.LeagueSimulation:
			case MatchType.PrimeEventSimulation:
			case MatchType.ShortSimulation:
				result = true;
				break;
			default:
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Every match type outside these seven returns true, including types added to MatchType later.
	/// </summary>
	public bool IsGameTurnBasedBetweenTwoRealLifeUsers()
	{
		bool result = true;
		MatchType matchup = this.Matchup;
		switch (matchup)
		{
		case MatchType.Simulation:
		case MatchType.PlayoffSimulation:
		case MatchType.Tutorial:
		case MatchType.TournamentSimulation:
		case MatchType.LeagueSimulation:
		case MatchType.PrimeEventSimulation:
		case MatchType.ShortSimulation:
			result = false;
			break;
		}
		return result;
	}
    #endregion
}
