/*
 * Each property is read from and written to an attribute of the PlayerData XML element through
 * XmlSerializer, so an attribute string, not the property name, is what has to match the data
 * file. The individual rating properties are reached by category through
 * GetValueForRatingCategory. GetRatingsToShow picks which categories a roster slot displays, and
 * GetHeaderForRatingCategory gives each one its localized column title. ImageName and
 * PostGameLeaderName build display strings from the ID and names.
 */
using System;
using System.Xml.Serialization;
using Zenmetor.Localization;

/// <summary>
/// One player of the player database: identity, position, looks and ratings. Skill ratings run
/// from 1 to 9; OverallRating is the star rating, 1 to 5 in half stars.
/// </summary>
[Serializable]
[XmlType("PlayerData")]
public class PlayerData
{
    /// <summary>
    /// PlayerDataList indexes players by this value, and ImageName builds the photo name from it,
    /// so it must be unique across the database.
    /// </summary>
    [XmlAttribute("ID")]
    public string ID { get; set; }

    [XmlAttribute("Firstname")]
    public string Firstname { get; set; }

    [XmlAttribute("Lastname")]
    public string Lastname { get; set; }

    /// <summary>
    /// GetRatingsToShow matches this against single positions only; a None value or a combined mask
    /// falls through to an empty set of columns.
    /// </summary>
    [XmlAttribute("PlayerPosition")]
    public EPlayerPosition PlayerPosition { get; set; }

    /// <summary>
    /// Float so half stars such as 3.5 can be stored.
    /// </summary>
    [XmlAttribute("OverallRating")]
    public float OverallRating { get; set; }

    /// <summary>
    /// Only active players are handed out as free agents, rewards and set players.
    /// </summary>
    [XmlAttribute("Active")]
    public bool Active { get; set; }

    [XmlAttribute("PrimePlayer")]
    public bool PrimePlayer { get; set; }

    [XmlAttribute("JerseyNumber")]
    public int JerseyNumber { get; set; }

    [XmlAttribute("Handedness")]
    public EHandedness Handedness { get; set; }

    [XmlAttribute("BodyType")]
    public EBodyType BodyType { get; set; }

    [XmlAttribute("SkinTone")]
    public ESkinTone SkinTone { get; set; }

    /// <summary>
    /// The XML attribute names drop the "Rating" suffix of the property names; renaming a property
    /// leaves the data readable, but changing an attribute string stops the existing XML from
    /// filling that rating.
    /// </summary>
    [XmlAttribute("Arm")] public int ArmRating { get; set; }
    [XmlAttribute("Vision")] public int VisionRating { get; set; }
    [XmlAttribute("Scramble")] public int ScrambleRating { get; set; }
    [XmlAttribute("Speed")] public int SpeedRating { get; set; }
    [XmlAttribute("Catching")] public int CatchingRating { get; set; }
    [XmlAttribute("Durability")] public int DurabilityRating { get; set; }
    [XmlAttribute("PassReceiverDeep")] public int PassReceiverDeepRating { get; set; }
    [XmlAttribute("PassReceiverShort")] public int PassReceiverShortRating { get; set; }
    [XmlAttribute("RunBlock")] public int RunBlockRating { get; set; }
    [XmlAttribute("PassBlock")] public int PassBlockRating { get; set; }
    [XmlAttribute("Discipline")] public int DisciplineRating { get; set; }
    [XmlAttribute("StopRun")] public int StopRunRating { get; set; }
    [XmlAttribute("PassRush")] public int PassRushRating { get; set; }
    [XmlAttribute("PassCover")] public int PassCoverRating { get; set; }
    [XmlAttribute("Blitz")] public int BlitzRating { get; set; }
    /// <summary>
    /// The attribute is DefensiveHands while the property is DefenseHandsRating;
    /// GetValueForRatingCategory maps EPlayerRatingType.DefensiveHands to this property.
    /// </summary>
    [XmlAttribute("DefensiveHands")] public int DefenseHandsRating { get; set; }
    [XmlAttribute("StandardFG")] public int StandardFGRating { get; set; }
    [XmlAttribute("LongFG")] public int LongFGRating { get; set; }
    [XmlAttribute("Kickoff")] public int KickoffRating { get; set; }
    [XmlAttribute("Punt")] public int PuntRating { get; set; }
    [XmlAttribute("PuntInside20")] public int PuntInside20Rating { get; set; }
    [XmlAttribute("Return")] public int ReturnRating { get; set; }

    /// <summary>
    /// The value of one rating category.
    /// </summary>
    public int GetValueForRatingCategory(EPlayerRatingType ratingType)
    {
        // Each category has its own case except Return, which shares the default; a category with
        // no case here therefore reads ReturnRating, so a new rating type needs a case of its own.
        switch (ratingType)
        {
            case EPlayerRatingType.Arm: return ArmRating;
            case EPlayerRatingType.Vision: return VisionRating;
            case EPlayerRatingType.Scramble: return ScrambleRating;
            case EPlayerRatingType.Speed: return SpeedRating;
            case EPlayerRatingType.Catching: return CatchingRating;
            case EPlayerRatingType.Durability: return DurabilityRating;
            case EPlayerRatingType.PassReceiverDeep: return PassReceiverDeepRating;
            case EPlayerRatingType.PassReceiverShort: return PassReceiverShortRating;
            case EPlayerRatingType.RunBlock: return RunBlockRating;
            case EPlayerRatingType.PassBlock: return PassBlockRating;
            case EPlayerRatingType.Discipline: return DisciplineRating;
            case EPlayerRatingType.StopRun: return StopRunRating;
            case EPlayerRatingType.PassRush: return PassRushRating;
            case EPlayerRatingType.PassCover: return PassCoverRating;
            case EPlayerRatingType.Blitz: return BlitzRating;
            case EPlayerRatingType.DefensiveHands: return DefenseHandsRating;
            case EPlayerRatingType.StandardFG: return StandardFGRating;
            case EPlayerRatingType.LongFG: return LongFGRating;
            case EPlayerRatingType.Kickoff: return KickoffRating;
            case EPlayerRatingType.Punt: return PuntRating;
            case EPlayerRatingType.PuntInside20: return PuntInside20Rating;
            // Reached by EPlayerRatingType.Return and by any value without a case above.
            default: return ReturnRating;
        }
    }

    /// <summary>
    /// The rating categories shown for the player in a roster slot: the kick returner slot shows
    /// Return; any other slot, Inactive included, shows the categories of the player's own position
    /// (three, two for a punter).
    /// </summary>
    public EPlayerRatingType[] GetRatingsToShow(ERosterPositionType rosterPosition)
    {
        // The slot is checked before the player's position, so a WR placed at KR shows only
        // Return, not Speed, Catching and PassReceiverDeep.
        if (rosterPosition == ERosterPositionType.KR)
        {
            return new EPlayerRatingType[] { EPlayerRatingType.Return };
        }
        switch (PlayerPosition)
        {
            // Categories are shared between positions: Vision for QB and RB, Speed for RB, WR and
            // DB, and Discipline for OL and DL, so one rating can appear under several positions.
            case EPlayerPosition.QB: return new EPlayerRatingType[] { EPlayerRatingType.Arm, EPlayerRatingType.Vision, EPlayerRatingType.Scramble };
            case EPlayerPosition.RB: return new EPlayerRatingType[] { EPlayerRatingType.Speed, EPlayerRatingType.Vision, EPlayerRatingType.Durability };
            case EPlayerPosition.WR: return new EPlayerRatingType[] { EPlayerRatingType.Speed, EPlayerRatingType.Catching, EPlayerRatingType.PassReceiverDeep };
            case EPlayerPosition.TE: return new EPlayerRatingType[] { EPlayerRatingType.Catching, EPlayerRatingType.PassReceiverShort, EPlayerRatingType.RunBlock };
            case EPlayerPosition.OL: return new EPlayerRatingType[] { EPlayerRatingType.RunBlock, EPlayerRatingType.PassBlock, EPlayerRatingType.Discipline };
            case EPlayerPosition.DL: return new EPlayerRatingType[] { EPlayerRatingType.StopRun, EPlayerRatingType.PassRush, EPlayerRatingType.Discipline };
            case EPlayerPosition.LB: return new EPlayerRatingType[] { EPlayerRatingType.StopRun, EPlayerRatingType.PassCover, EPlayerRatingType.Blitz };
            case EPlayerPosition.DB: return new EPlayerRatingType[] { EPlayerRatingType.PassCover, EPlayerRatingType.DefensiveHands, EPlayerRatingType.Speed };
            case EPlayerPosition.K: return new EPlayerRatingType[] { EPlayerRatingType.StandardFG, EPlayerRatingType.LongFG, EPlayerRatingType.Kickoff };
            // Punters get two columns; every other listed position gets three.
            case EPlayerPosition.P: return new EPlayerRatingType[] { EPlayerRatingType.Punt, EPlayerRatingType.PuntInside20 };
            // A fresh empty array rather than null, so callers can loop over the result without a
            // null check.
            default: return new EPlayerRatingType[0];
        }
    }

    /// <summary>
    /// The localized column header of a rating category.
    /// </summary>
    public static string GetHeaderForRatingCategory(EPlayerRatingType ratingType)
    {
        // Only categories whose display text differs from the enum name get an explicit key; the
        // rest use the enum name as the lookup key, so Speed is looked up as "Speed".
        switch (ratingType)
        {
            case EPlayerRatingType.PassReceiverDeep: return Strings.GetString("Deep Routes");
            case EPlayerRatingType.PassReceiverShort: return Strings.GetString("Short Routes");
            case EPlayerRatingType.RunBlock: return Strings.GetString("Run Block");
            case EPlayerRatingType.PassBlock: return Strings.GetString("Pass Block");
            case EPlayerRatingType.StopRun: return Strings.GetString("Stop Run");
            case EPlayerRatingType.PassRush: return Strings.GetString("Pass Rush");
            case EPlayerRatingType.PassCover: return Strings.GetString("Coverage");
            case EPlayerRatingType.DefensiveHands: return Strings.GetString("Hands");
            case EPlayerRatingType.StandardFG: return Strings.GetString("FG Accuracy");
            case EPlayerRatingType.LongFG: return Strings.GetString("FG Power");
            case EPlayerRatingType.PuntInside20: return Strings.GetString("Punt Accuracy");
            // Also covers categories listed above only by omission, such as Arm, Vision, Catching
            // and Return.
            default: return Strings.GetString(ratingType.ToString());
        }
    }

    /// <summary>
    /// The name of the player's photo, "Player_" and the ID.
    /// </summary>
    public string ImageName()
    {
        // For example, ID "123" gives "Player_123". A null ID concatenates as empty and gives
        // "Player_".
        return "Player_" + ID;
    }

    /// <summary>
    /// The short name the post-game leaders show: first initial and last name, "T. Brady".
    /// </summary>
    public string PostGameLeaderName()
    {
        // A null or empty first name returns the last name alone; this check also keeps
        // Firstname[0] from throwing on an empty string.
        if (string.IsNullOrEmpty(Firstname))
        {
            return Lastname;
        }
        // The char plus string concatenates as text, so "Tom" and "Brady" give "T. Brady". A null
        // Lastname gives "T. ".
        return Firstname[0] + ". " + Lastname;
    }
}
