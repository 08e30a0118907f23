/*
 * Keeps one team's roster as a map from roster slot to player ID, filled through per-slot XML
 * attributes, and moves IDs between slots and the user's inactive list held by AppManager. Static
 * tables built once give each slot a bitmask of accepted player positions and a localization key.
 * Swaps and placements pass when a player's position flags ANDed with that mask are nonzero.
 * Placement ranks candidate slots and moves each displaced player on in the same way. Rating
 * methods look players up in PlayerDataList and average or weight their ratings by position group.
 * Most loops step through ERosterPositionType by integer value, so they rely on its declaration
 * order.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;


/// <summary>
/// Serialized as an XML element named RosterData. The public slot properties carry XmlAttribute, so
/// each slot is written as one attribute on that element.
/// </summary>
[Serializable]
[XmlType("RosterData")]
public class RosterData : Serializable<RosterData>
{
    private Array ERosterPositionTypeEnums = Enum.GetValues(typeof(ERosterPositionType));
    /// <summary>
    /// Holds the player ID for each filled slot. A missing key means the slot is empty, which GetID
    /// and the property getters report as null. Keys are compared with
    /// ERosterPositionTypeComparer.Instance. Methods that read through the indexer, such as
    /// ValidateSwap, Swap, SwapWithInactive and CopyFullRosterExceptInactives, expect their slots
    /// to be present and throw KeyNotFoundException otherwise.
    /// </summary>
    private Dictionary<ERosterPositionType, string> rosterLookup = new Dictionary<ERosterPositionType, string>(ERosterPositionTypeComparer.Instance);

    /// <summary>
    /// Each slot property below follows one pattern: the attribute name is the property name, the
    /// setter inserts into rosterLookup, and the getter reads the value back or yields null. QB is
    /// the only one whose attribute name differs from its key, storing under
    /// ERosterPositionType.First. The abbreviation table maps First back to the QB key.
    /// </summary>
    [XmlAttribute("QB")]
    public string QB
    {
        set
        {
            // Dictionary.Add throws ArgumentException if the slot already has an entry, so each
            // property can be assigned only once per instance, as when a fresh object is filled
            // from its attributes. Later changes go through the methods below, which use the
            // indexer, or Remove before Add.
            rosterLookup.Add(ERosterPositionType.First, value);
        }
        get
        {
            string val = null;
            // TryGetValue leaves val null when the slot has no entry, so an unfilled slot reads as
            // null rather than throwing.
            rosterLookup.TryGetValue(ERosterPositionType.First, out val);
            return val;
        }
    }
    [XmlAttribute("RB")]
    public string RB
    {
        set
        {
            rosterLookup.Add(ERosterPositionType.RB, value);
        }
        get
        {
            string val = null;
            rosterLookup.TryGetValue(ERosterPositionType.RB, out val);
            return val;
        }
    }
    [XmlAttribute("WR1")]
    public string WR1
    {
        set
        {
            rosterLookup.Add(ERosterPositionType.WR1, value);
        }
        get
        {
            string val = null;
            rosterLookup.TryGetValue(ERosterPositionType.WR1, out val);
            return val;
        }
    }
    [XmlAttribute("WR2")]
    public string WR2
    {
        set
        {
            rosterLookup.Add(ERosterPositionType.WR2, value);
        }
        get
        {
            string val = null;
            rosterLookup.TryGetValue(ERosterPositionType.WR2, out val);
            return val;
        }
    }
    [XmlAttribute("Flex")]
    public string Flex
    {
        set
        {
            rosterLookup.Add(ERosterPositionType.Flex, value);
        }
        get
        {
            string val = null;
            rosterLookup.TryGetValue(ERosterPositionType.Flex, out val);
            return val;
        }
    }
    [XmlAttribute("TE1")]
    public string TE1
    {
        set
        {
            rosterLookup.Add(ERosterPositionType.TE1, value);
        }
        get
        {
            string val = null;
            rosterLookup.TryGetValue(ERosterPositionType.TE1, out val);
            return val;
        }
    }
    [XmlAttribute("OL1")]
    public string OL1
    {
        set
        {
            rosterLookup.Add(ERosterPositionType.OL1, value);
        }
        get
        {
            string val = null;
            rosterLookup.TryGetValue(ERosterPositionType.OL1, out val);
            return val;
        }
    }
    [XmlAttribute("OL2")]
    public string OL2
    {
        set
        {
            rosterLookup.Add(ERosterPositionType.OL2, value);
        }
        get
        {
            string val = null;
            rosterLookup.TryGetValue(ERosterPositionType.OL2, out val);
            return val;
        }
    }
    [XmlAttribute("OL3")]
    public string OL3
    {
        set
        {
            rosterLookup.Add(ERosterPositionType.OL3, value);
        }
        get
        {
            string val = null;
            rosterLookup.TryGetValue(ERosterPositionType.OL3, out val);
            return val;
        }
    }
    [XmlAttribute("FB")]
    public string FB
    {
        set
        {
            rosterLookup.Add(ERosterPositionType.FB, value);
        }
        get
        {
            string val = null;
            rosterLookup.TryGetValue(ERosterPositionType.FB, out val);
            return val;
        }
    }
    [XmlAttribute("TE2")]
    public string TE2
    {
        set
        {
            rosterLookup.Add(ERosterPositionType.TE2, value);
        }
        get
        {
            string val = null;
            rosterLookup.TryGetValue(ERosterPositionType.TE2, out val);
            return val;
        }
    }
    [XmlAttribute("DL1")]
    public string DL1
    {
        set
        {
            rosterLookup.Add(ERosterPositionType.DL1, value);
        }
        get
        {
            string val = null;
            rosterLookup.TryGetValue(ERosterPositionType.DL1, out val);
            return val;
        }
    }
    [XmlAttribute("DL2")]
    public string DL2
    {
        set
        {
            rosterLookup.Add(ERosterPositionType.DL2, value);
        }
        get
        {
            string val = null;
            rosterLookup.TryGetValue(ERosterPositionType.DL2, out val);
            return val;
        }
    }
    [XmlAttribute("LB1")]
    public string LB1
    {
        set
        {
            rosterLookup.Add(ERosterPositionType.LB1, value);
        }
        get
        {
            string val = null;
            rosterLookup.TryGetValue(ERosterPositionType.LB1, out val);
            return val;
        }
    }
    [XmlAttribute("LB2")]
    public string LB2
    {
        set
        {
            rosterLookup.Add(ERosterPositionType.LB2, value);
        }
        get
        {
            string val = null;
            rosterLookup.TryGetValue(ERosterPositionType.LB2, out val);
            return val;
        }
    }
    [XmlAttribute("LB3")]
    public string LB3
    {
        set
        {
            rosterLookup.Add(ERosterPositionType.LB3, value);
        }
        get
        {
            string val = null;
            rosterLookup.TryGetValue(ERosterPositionType.LB3, out val);
            return val;
        }
    }
    [XmlAttribute("DB1")]
    public string DB1
    {
        set
        {
            rosterLookup.Add(ERosterPositionType.DB1, value);
        }
        get
        {
            string val = null;
            rosterLookup.TryGetValue(ERosterPositionType.DB1, out val);
            return val;
        }
    }
    [XmlAttribute("DB2")]
    public string DB2
    {
        set
        {
            rosterLookup.Add(ERosterPositionType.DB2, value);
        }
        get
        {
            string val = null;
            rosterLookup.TryGetValue(ERosterPositionType.DB2, out val);
            return val;
        }
    }
    [XmlAttribute("DB3")]
    public string DB3
    {
        set
        {
            rosterLookup.Add(ERosterPositionType.DB3, value);
        }
        get
        {
            string val = null;
            rosterLookup.TryGetValue(ERosterPositionType.DB3, out val);
            return val;
        }
    }
    [XmlAttribute("DB4")]
    public string DB4
    {
        set
        {
            rosterLookup.Add(ERosterPositionType.DB4, value);
        }
        get
        {
            string val = null;
            rosterLookup.TryGetValue(ERosterPositionType.DB4, out val);
            return val;
        }
    }
    [XmlAttribute("K")]
    public string K
    {
        set
        {
            rosterLookup.Add(ERosterPositionType.K, value);
        }
        get
        {
            string val = null;
            rosterLookup.TryGetValue(ERosterPositionType.K, out val);
            return val;
        }
    }
    [XmlAttribute("P")]
    public string P
    {
        set
        {
            rosterLookup.Add(ERosterPositionType.P, value);
        }
        get
        {
            string val = null;
            rosterLookup.TryGetValue(ERosterPositionType.P, out val);
            return val;
        }
    }
    [XmlAttribute("KR")]
    public string KR
    {
        set
        {
            rosterLookup.Add(ERosterPositionType.KR, value);
        }
        get
        {
            string val = null;
            rosterLookup.TryGetValue(ERosterPositionType.KR, out val);
            return val;
        }
    }

    /// <summary>
    /// Maps each active slot to the EPlayerPosition flags it accepts, ORed into a ulong. Inactive
    /// has no entry, so a lookup for it gives 0 and every mask test against it fails. It is filled
    /// once in the static constructor and only read afterwards.
    /// </summary>
    private static Dictionary<ERosterPositionType, ulong> ValidSwaps;
    /// <summary>
    /// Maps slots, Inactive included, to the localization keys that GetRosterPositionAbbreviation
    /// passes on.
    /// </summary>
    private static Dictionary<ERosterPositionType, string> PositionAbbriviations;
    /// <summary>
    /// Positions accepted at the returner slot. Being const, it is fixed at compile time and safe
    /// to read from the static constructor.
    /// </summary>
    private const ulong playerPositionLegalReturners = (ulong)(EPlayerPosition.WR | EPlayerPosition.RB | EPlayerPosition.DB);

    // Overall position Enums
    public static ERosterPositionType[] aRosterPositionKeyPlayers = {
        ERosterPositionType.First,
        ERosterPositionType.RB,
        ERosterPositionType.WR1,
        ERosterPositionType.WR2,
        ERosterPositionType.Flex,
        ERosterPositionType.TE1,
        ERosterPositionType.FB,
        ERosterPositionType.TE2
    };
    /// <summary>
    /// These bounds name enum ranges for each unit. Within this class's methods only the
    /// ActiveRoster pair is read, by CopyFullRosterExceptInactives and
    /// GetListOfPlayerIDsEligibleToSwapIntoThisPlayersRosterSlot.
    /// </summary>
    public static ERosterPositionType OffenseFirstPosition = ERosterPositionType.First;
    public static ERosterPositionType OffenseLastStarter = ERosterPositionType.OL3; // Only 8 of 9 Offensive starters are valid, you can't swap FB in front of OL:OL3
    public static ERosterPositionType OffenseFirstSub = ERosterPositionType.FB;
    public static ERosterPositionType OffenseLastPosition = ERosterPositionType.TE2; 
    public static ERosterPositionType DefenseFirstPosition = ERosterPositionType.DL1;
    public static ERosterPositionType DefenseLastPosition = ERosterPositionType.DB4; 
    public static ERosterPositionType SpecialTeamsFirstPosition = ERosterPositionType.K;
    public static ERosterPositionType SpecialTeamsLastPosition = ERosterPositionType.KR;
    /// <summary>
    /// Static field initializers run in textual order, so this copy sees OffenseFirstPosition
    /// already set. Moved above it, it would read the enum's default value instead.
    /// </summary>
    public static ERosterPositionType ActiveRosterFirstPosition = OffenseFirstPosition;
    public static ERosterPositionType ActiveRosterLastPosition = SpecialTeamsLastPosition; 
    
    /// <summary>
    /// Runs once before the type is first used. It fills both tables in locals and assigns them to
    /// the static fields only after every entry is added. Add throws on a repeated key, so each
    /// slot can appear once per table.
    /// </summary>
    static RosterData()
    {
        // Intialize the dictionary of valid swaps
        Dictionary<ERosterPositionType, ulong> validSwaps = new Dictionary<ERosterPositionType, ulong>(ERosterPositionTypeComparer.Instance);

        // Offensive Positions
        validSwaps.Add(ERosterPositionType.First, (ulong)(EPlayerPosition.QB));                                 // Quarterback
        validSwaps.Add(ERosterPositionType.RB, (ulong)(EPlayerPosition.RB));                                    // Running Back
        validSwaps.Add(ERosterPositionType.WR1, (ulong)(EPlayerPosition.WR));                                   // Wide Receiver
        validSwaps.Add(ERosterPositionType.WR2, (ulong)(EPlayerPosition.WR));                                   // Wide Reciver Number 2
        // Two flags are ORed here, so WR and RB each give a nonzero AND and either position can
        // fill Flex.
        validSwaps.Add(ERosterPositionType.Flex, (ulong)(EPlayerPosition.WR | EPlayerPosition.RB));            // Flex (Wide Receiver or Running Back)
        validSwaps.Add(ERosterPositionType.TE1, (ulong)(EPlayerPosition.TE));                                   // Tight End
        validSwaps.Add(ERosterPositionType.OL1, (ulong)(EPlayerPosition.OL));                                   // Offensive Lineman 1
        validSwaps.Add(ERosterPositionType.OL2, (ulong)(EPlayerPosition.OL));                                   // Offensive Lineman 2
        validSwaps.Add(ERosterPositionType.OL3, (ulong)(EPlayerPosition.OL));                                   // Offensive Lineman 3
        validSwaps.Add(ERosterPositionType.FB, (ulong)(EPlayerPosition.RB));                                    // Fullback
        validSwaps.Add(ERosterPositionType.TE2, (ulong)(EPlayerPosition.TE));                                   // Tight End 2

        // Defensive Positions
        validSwaps.Add(ERosterPositionType.DL1, (ulong)(EPlayerPosition.DL));                                   // Defensive Lineman
        validSwaps.Add(ERosterPositionType.DL2, (ulong)(EPlayerPosition.DL));                                   // Defensive Lineman 2
        validSwaps.Add(ERosterPositionType.LB1, (ulong)(EPlayerPosition.LB));                                   // Linebacker 
        validSwaps.Add(ERosterPositionType.LB2, (ulong)(EPlayerPosition.LB));                                   // Linebacker 2 
        validSwaps.Add(ERosterPositionType.LB3, (ulong)(EPlayerPosition.LB));                                   // Linebacker 3 
        validSwaps.Add(ERosterPositionType.DB1, (ulong)(EPlayerPosition.DB));                                   // Defensive Back 1   
        validSwaps.Add(ERosterPositionType.DB2, (ulong)(EPlayerPosition.DB));                                   // Defensive Back 2   
        validSwaps.Add(ERosterPositionType.DB3, (ulong)(EPlayerPosition.DB));                                   // Defensive Back 3   
        validSwaps.Add(ERosterPositionType.DB4, (ulong)(EPlayerPosition.DB));                                   // Defensive Back 4

        // Special Teams Positions
        validSwaps.Add(ERosterPositionType.K, (ulong)(EPlayerPosition.K));                                       // Kicker
        validSwaps.Add(ERosterPositionType.P, (ulong)(EPlayerPosition.P));                                       // Punter
        // Uses the WR, RB and DB mask, so any of three position groups can fill the returner slot.
        validSwaps.Add(ERosterPositionType.KR, playerPositionLegalReturners);                                   // Kick Returner

        ValidSwaps = validSwaps;

        // Intialize the dictionary of position abbrivations
        Dictionary<ERosterPositionType, string> abbrivvs = new Dictionary<ERosterPositionType, string>(ERosterPositionTypeComparer.Instance);

        // Offensive Positions
        abbrivvs.Add(ERosterPositionType.First, "QB");                 // Quarterback
        abbrivvs.Add(ERosterPositionType.RB, "RB");                    // Running Back
        abbrivvs.Add(ERosterPositionType.WR1, "WR1");                   // Wide Receiver
        abbrivvs.Add(ERosterPositionType.WR2, "WR2");                  // Wide Reciver Number 2
        abbrivvs.Add(ERosterPositionType.Flex, "Flex");            // Flex (Wide Receiver or Running Back)
        abbrivvs.Add(ERosterPositionType.TE1, "TE");                   // Tight End
        abbrivvs.Add(ERosterPositionType.OL1, "OL1");                   // Offensive Lineman 1
        abbrivvs.Add(ERosterPositionType.OL2, "OL2");                   // Offensive Lineman 2
        abbrivvs.Add(ERosterPositionType.OL3, "OL3");                   // Offensive Lineman 3
        abbrivvs.Add(ERosterPositionType.FB, "FB");                    // Fullback
        abbrivvs.Add(ERosterPositionType.TE2, "TE2");                   // Tight End 2

        // Defensive Positions
        abbrivvs.Add(ERosterPositionType.DL1, "DL1");                                   // Defensive Lineman
        abbrivvs.Add(ERosterPositionType.DL2, "DL2");                                   // Defensive Lineman 2
        abbrivvs.Add(ERosterPositionType.LB1, "LB1");                                   // Linebacker 
        abbrivvs.Add(ERosterPositionType.LB2, "LB2");                                   // Linebacker 2 
        abbrivvs.Add(ERosterPositionType.LB3, "LB3");                                   // Linebacker 3 
        abbrivvs.Add(ERosterPositionType.DB1, "DB1");                                   // Defensive Back 1   
        abbrivvs.Add(ERosterPositionType.DB2, "DB2");                                   // Defensive Back 2   
        abbrivvs.Add(ERosterPositionType.DB3, "DB3");                                   // Defensive Back 3   
        abbrivvs.Add(ERosterPositionType.DB4, "DB4");                                   // Defensive Back 4 

        // Special Teams Positions
        abbrivvs.Add(ERosterPositionType.K, "K");                                       // Kicker
        abbrivvs.Add(ERosterPositionType.P, "P");                                       // Punter
        abbrivvs.Add(ERosterPositionType.KR, "Ret");                                   // Kick Returner

        // Inactive
        abbrivvs.Add(ERosterPositionType.Inactive, "INA");                               // Inactive

        // Unlike ValidSwaps, this table also has an entry for Inactive, so
        // GetRosterPositionAbbreviation(Inactive) resolves instead of throwing.
        PositionAbbriviations = abbrivvs;
    }

    /// <summary>
    /// ContainsValue searches the filled slots' IDs one by one. IDs on the inactive list are not
    /// checked.
    /// </summary>
    public bool Contains(string ID)
    {
        return rosterLookup.ContainsValue(ID);
    }

    /// <summary>
    /// Unlike the indexer used by the swap methods, this never throws for a missing slot; it
    /// returns null instead.
    /// </summary>
    public string GetID(ERosterPositionType pos)
    {
        string playerId = null;
        rosterLookup.TryGetValue(pos, out playerId);
        return playerId;
    }

    /// <summary>
    /// Walks every integer value from First through Inactive and returns the first slot whose ID
    /// equals playerId by string value, or Inactive if none matches. Empty slots read as null, so a
    /// null playerId returns the first empty slot: with First filled and RB empty,
    /// GetPosition(null) gives RB. If one ID fills two slots, the lower-numbered slot wins.
    /// </summary>
    public ERosterPositionType GetPosition(string playerId)
    {
        string val;
        ERosterPositionType rosterPos;

        for (int i = (int)ERosterPositionType.First; i <= (int)ERosterPositionType.Inactive; i++)
        {
            rosterPos = (ERosterPositionType)i;
            val = null;
            // The ContainsKey guard keeps the indexer from throwing on an empty slot.
            if (rosterLookup.ContainsKey(rosterPos))
            {
                val = rosterLookup[rosterPos];
            }

            if (val == playerId)
            {
                return rosterPos;
            }
        }

        return ERosterPositionType.Inactive;
    }

    /// <summary>
    /// The test must pass in both directions: player 1's flags must overlap pos2's mask, and player
    /// 2's flags must overlap pos1's mask. For example, an RB in Flex and an RB in the RB slot
    /// pass, because RB &amp; RB and RB &amp; (WR | RB) are both nonzero. A WR in Flex moving to RB
    /// fails, because WR &amp; RB is 0. Both slots must be filled and each ID must resolve in
    /// PlayerDataList.
    /// </summary>
    public bool ValidateSwap(ERosterPositionType pos1, ERosterPositionType pos2)
    {
        // get the current position on roster of each
        PlayerData playerData1 = AppManager.Instance.PlayerDataList.getByID(rosterLookup[pos1]);
        PlayerData playerData2 = AppManager.Instance.PlayerDataList.getByID(rosterLookup[pos2]);

        ulong valueAtPos2 = 0;
        ulong valueAtPos1 = 0;

        // TryGetValue leaves a mask at 0 for a slot without an entry, such as Inactive, which
        // makes the AND zero and the swap invalid.
        ValidSwaps.TryGetValue(pos2, out valueAtPos2);
        ValidSwaps.TryGetValue(pos1, out valueAtPos1);
        if( (((ulong)playerData1.PlayerPosition & (ulong)valueAtPos2) != 0) && (((ulong)playerData2.PlayerPosition & (ulong)valueAtPos1) != 0) )
        {
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// Reads the user's roster from AppManager rather than this instance, so it gives the same
    /// value whichever RosterData it is called on. It averages OverallRating over every slot from
    /// First up to, but not including, Inactive. Each of those slots must resolve to player data.
    /// </summary>
    public float GetAverageStarRatingForStartingLineup()
    {
        float totalPlayers = 0.0f;
        float totalStars = 0.0f;
        RosterData rosterData = AppManager.Instance.UserData.RosterData;

        for (ERosterPositionType pos = ERosterPositionType.First; pos < ERosterPositionType.Inactive; ++pos)
        {
            PlayerData playerData = AppManager.Instance.PlayerDataList.getByID(rosterData.GetID(pos));
            totalStars += playerData.OverallRating;
            totalPlayers++;
        }
        
        if(totalPlayers != 0)
        {
            return totalStars / totalPlayers;
        }

        return 0.0f;
    }
    
    /// <summary>
    /// Computes the same average as GetAverageStarRatingForStartingLineup, but over this instance.
    /// For example, OverallRatings of 3, 4 and 5 across three slots give 12 / 3 = 4.
    /// </summary>
    public float GetAverageRatingForRoster()
    {
        RosterData rosterData = this;
        float totalPlayers = 0.0f;
        float totalRatings = 0.0f;

        for (ERosterPositionType pos = ERosterPositionType.First; pos < ERosterPositionType.Inactive; ++pos)
        {
            PlayerData playerData = AppManager.Instance.PlayerDataList.getByID(rosterData.GetID(pos));
            totalRatings += playerData.OverallRating;
            totalPlayers++;
        }
        
        if(totalPlayers != 0)
        {
            return totalRatings / totalPlayers;
        }

        return 0.0f;
    }
    
    /// <summary>
    /// A static, one-sided form of the mask test. It needs no roster instance and only checks that
    /// the player's position fits pos. For example, a DB at KR passes because DB is in the
    /// returners mask, while any player at Inactive fails because Inactive has no mask.
    /// </summary>
    public static bool IsPlayerRosterPositionValid(PlayerData playerData, ERosterPositionType pos)
    {
        ulong valueAtPos = 0;

        ValidSwaps.TryGetValue(pos, out valueAtPos);

        // Do a bitwise comparison of the Players Position with the expected Roster value for pos
        if ( ((ulong)playerData.PlayerPosition & (ulong)valueAtPos) != 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Checks only the incoming player against rosterPos. The displaced player goes to the inactive
    /// list, which has no mask to satisfy. A slot missing from ValidSwaps always gives false.
    /// </summary>
    public bool ValidateInactiveSwap(string inactivePlayerId, ERosterPositionType rosterPos)
    {
        PlayerData playerData = AppManager.Instance.PlayerDataList.getByID(inactivePlayerId);
        ulong valueAtPos2 = 0;

        ValidSwaps.TryGetValue(rosterPos, out valueAtPos2);
        if(((ulong)playerData.PlayerPosition & (ulong)valueAtPos2) != 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Exchanges the two IDs in place once ValidateSwap passes. On failure nothing changes and the
    /// method returns false. Both slots must already have entries.
    /// </summary>
    public bool Swap(ERosterPositionType pos1, ERosterPositionType pos2)
    {
        bool bValidated = ValidateSwap(pos1, pos2);

        if (bValidated)
        {
            // The temp keeps pos1's ID while pos1 is overwritten. The indexer setter replaces
            // values without changing which keys exist.
            string temp = rosterLookup[pos1];
            rosterLookup[pos1] = rosterLookup[pos2];
            rosterLookup[pos2] = temp;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Puts an inactive player into rosterPos and moves the slot's previous player onto the user's
    /// inactive list. Validation is one-sided, so the outgoing player's position is not checked.
    /// rosterPos must be filled, because its current ID is read through the indexer before anything
    /// changes.
    /// </summary>
    public bool SwapWithInactive(string inactivePlayerId, ERosterPositionType rosterPos)
    {
        bool bValidated = ValidateInactiveSwap(inactivePlayerId, rosterPos);

        if (bValidated)
        {
            string activePlayerId = rosterLookup[rosterPos];
            // Remove followed by Add has the same effect as assigning through the indexer; the
            // slot key stays present.
            rosterLookup.Remove(rosterPos);
            rosterLookup.Add(rosterPos, inactivePlayerId);

            // List.Remove takes out only the first matching ID and does nothing if the ID is
            // absent, yet the displaced player is still added. In
            // ReorganizeNewlyAcquiredPlayerOntoRosterAsMakesSense, each displaced ID added here is
            // removed again by the next swap in the chain.
            AppManager.Instance.UserData.InactivePlayers.PlayerIds.Remove(inactivePlayerId);
            AppManager.Instance.UserData.InactivePlayers.PlayerIds.Add(activePlayerId);

            return true;
        }

        return false;
    }


    /// <summary>
    /// Compares every pair of slots from First through KR and keeps going after the first match, so
    /// n slots cost n(n-1)/2 comparisons. string.Equals is true for two nulls, so two empty slots
    /// also count as a duplicate.
    /// </summary>
    public bool AreThereAnyDuplicatesInActiveGameRoster()
    {
        bool bDuplicatesFound = false;
        ERosterPositionType rosterPos;
        ERosterPositionType rosterPos2;
        string strPlayerID1;
        string strPlayerID2;

        for (rosterPos = ERosterPositionType.First; rosterPos < ERosterPositionType.KR; rosterPos = (ERosterPositionType)((int)rosterPos + 1))
        {
            strPlayerID1 = GetID(rosterPos);
            // The inner loop starts one past the outer slot, so each pair is compared once and no
            // slot is compared with itself.
            for (rosterPos2 = (ERosterPositionType)((int)rosterPos + 1); rosterPos2 <= ERosterPositionType.KR; rosterPos2 = (ERosterPositionType)((int)rosterPos2 + 1))
            {
                strPlayerID2 = GetID(rosterPos2);
                if (string.Equals(strPlayerID1, strPlayerID2))
                {
                    bDuplicatesFound = true;
                }
            }
        }

        return bDuplicatesFound;
    }

    /// <summary>
    /// Keeps the earliest copy of a duplicated ID and replaces each later copy with a random free
    /// agent at the same position and OverallRating. strPlayerID1 is not refreshed after a
    /// replacement, so if one ID fills WR1, Flex and KR, both Flex and KR are replaced and WR1
    /// keeps it. A pair is left alone when its ID has no player data or no free agent is found.
    /// </summary>
    public void EnsureNoDuplicatePlayersInActiveGameRoster()
    {
        ERosterPositionType rosterPos;
        ERosterPositionType rosterPos2;
        string strPlayerID1;
        string strPlayerID2;

        for (rosterPos = ERosterPositionType.First; rosterPos < ERosterPositionType.KR ; rosterPos = (ERosterPositionType)((int)rosterPos + 1))
        {
            strPlayerID1 = GetID(rosterPos);
            for (rosterPos2 = (ERosterPositionType)((int)rosterPos + 1); rosterPos2 <= ERosterPositionType.KR; rosterPos2 = (ERosterPositionType)((int)rosterPos2 + 1))
            {
                strPlayerID2 = GetID(rosterPos2);
                if (string.Equals(strPlayerID1, strPlayerID2))
                {
                    PlayerData playerDataWithDuplicatedPosition = AppManager.Instance.PlayerDataList.getByID(strPlayerID2);
                    if(playerDataWithDuplicatedPosition != null)
                    {
                        // The request uses the duplicated player's position and rating. A null
                        // result means no match, and the slot is left as it is.
                        strPlayerID2 = AppManager.Instance.StoreManager.FindRandomFreeAgentPlayerAtPositionAndGivenStarLevel(
                                                                        playerDataWithDuplicatedPosition.PlayerPosition,
                                                                        playerDataWithDuplicatedPosition.OverallRating);
                        if (strPlayerID2 != null)
                        {
                            // The return value is not checked. If the free agent fails the slot's
                            // mask, the duplicate stays in place.
                            ForceNewPlayerIntoRosterPosToRemoveDuplicateInGameRoster(strPlayerID2, rosterPos2);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Overwrites rosterPos with strNewPlayerID after the one-sided mask check, without touching
    /// the inactive list. The overwritten ID leaves this slot, but in the duplicate case the same
    /// ID still holds the earlier slot, so that player stays on the roster. rosterPos must be
    /// filled, because its ID is read through the indexer first.
    /// </summary>
    public bool ForceNewPlayerIntoRosterPosToRemoveDuplicateInGameRoster(string strNewPlayerID, ERosterPositionType rosterPos)
    {
        // Sanity check (that player position type matches roster pos type)
        bool bValidated = ValidateInactiveSwap(strNewPlayerID, rosterPos);

        if (bValidated)
        {
            string activePlayerId = rosterLookup[rosterPos];
            rosterLookup.Remove(rosterPos);
            rosterLookup.Add(rosterPos, strNewPlayerID);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Uses the same one-sided check and overwrite as
    /// ForceNewPlayerIntoRosterPosToRemoveDuplicateInGameRoster, but never reads the old ID, so it
    /// also works on an empty slot: Remove does nothing there and Add fills it. The displaced
    /// player is not put on the inactive list.
    /// </summary>
    public bool ReplaceWithFranchisePlayer(string franchisePlayerID, ERosterPositionType rosterPos)
    {
        bool bValidated = ValidateInactiveSwap(franchisePlayerID, rosterPos);

        if (bValidated)
        {
            rosterLookup.Remove(rosterPos);
            rosterLookup.Add(rosterPos, franchisePlayerID);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Copies the ID of every slot from ActiveRosterFirstPosition through ActiveRosterLastPosition,
    /// overwriting or adding entries in the destination. Slots outside that range are untouched.
    /// Each slot in the range must exist in the source, or the indexer read throws partway, leaving
    /// the earlier slots already copied. Each slot name is logged to the Unity console as it goes.
    /// </summary>
    public static void CopyFullRosterExceptInactives(RosterData rosterDataFrom, RosterData rosterDataTo)
    {
        ERosterPositionType rosterPos;
        for (rosterPos = ActiveRosterFirstPosition; rosterPos <= ActiveRosterLastPosition; rosterPos = (ERosterPositionType)((int)rosterPos + 1))
        {
            UnityEngine.Debug.Log("Roster position: " + rosterPos);
            rosterDataTo.rosterLookup[rosterPos] = rosterDataFrom.rosterLookup[rosterPos];
        }
    }

    /// <summary>
    /// Looks up the slot's key and passes it to the localization table. For example, First gives
    /// the key QB and KR gives Ret. A slot with no entry in PositionAbbriviations throws
    /// KeyNotFoundException.
    /// </summary>
    public static string GetRosterPositionAbbreviation(ERosterPositionType rosterPosition)
    {
        return Zenmetor.Localization.Strings.GetString(PositionAbbriviations[rosterPosition]);
    }

    /// <summary>
    /// Works in two modes. For an active rosterPos it gathers other active players whose two-way
    /// ValidateSwap with rosterPos passes, then inactive players who fit rosterPos. For Inactive,
    /// strInactivePlayerID names the inactive player, and it gathers each active slot's occupant
    /// where that slot would accept the player; an empty accepting slot adds a null entry. Active
    /// slots come first in enum order, then inactives in list order.
    /// </summary>
    public List<string> GetListOfPlayerIDsEligibleToSwapIntoThisPlayersRosterSlot(ERosterPositionType rosterPos, string strInactivePlayerID = null)
    {
        List<string> eligiblePlayerIDs = new List<string>();
        bool bActivesOnly;
        ERosterPositionType rosterPos2;
        string strPlayerID;
        bool bSwapWorks;

        // Choosing Inactive as the target switches to the inactive-player mode; every other slot
        // uses the two-way active mode.
        if (rosterPos == ERosterPositionType.Inactive)
        {
            bActivesOnly = false;
        }
        else
        {
            bActivesOnly = true;
        }

        // The loop stops before Inactive, so the inactive slot itself is never a candidate. In the
        // active mode ValidateSwap reads each slot through the indexer, so every slot in this
        // range must be filled.
        for (rosterPos2 = ActiveRosterFirstPosition; rosterPos2 < ERosterPositionType.Inactive; rosterPos2 = (ERosterPositionType)((int)rosterPos2 + 1))
        {
            if (rosterPos2 != rosterPos)
            {
                if (bActivesOnly)
                {
                    // The candidate comes first in the argument order, but the test is symmetric,
                    // so the order does not change the result.
                    bSwapWorks = ValidateSwap(rosterPos2, rosterPos);
                }
                else
                {
                    bSwapWorks = ValidateInactiveSwap(strInactivePlayerID, rosterPos2);
                }

                if (bSwapWorks)
                {
                    strPlayerID = GetID(rosterPos2);
                    eligiblePlayerIDs.Add(strPlayerID);
                }
            }
        }

        if (bActivesOnly)
        {
            // Runs only in the active mode; in the Inactive mode the result holds active occupants
            // only.
            int Count = AppManager.Instance.UserData.InactivePlayers.PlayerIds.Count;
            for (int i = 0; i < Count; ++i)
            {
                string id = AppManager.Instance.UserData.InactivePlayers.PlayerIds[i];
                bSwapWorks = ValidateInactiveSwap(id, rosterPos);
                if (bSwapWorks)
                {
                    eligiblePlayerIDs.Add(id);
                }
            }
        }

        return eligiblePlayerIDs;
    }


    /// <summary>
    /// Places a new player into the slot GetMostReasonableRosterSlotForPlayer picks, then treats
    /// the displaced player as the next player to place, starting from the slot it just lost. This
    /// repeats until no candidate slot improves on its occupant. Each step goes through
    /// SwapWithInactive, so only the last displaced player ends on the inactive list.
    /// rosterPosPlaced reports only the first slot, or Inactive when nothing fits, in which case
    /// false is returned.
    /// </summary>
    public bool ReorganizeNewlyAcquiredPlayerOntoRosterAsMakesSense(string strID, out ERosterPositionType rosterPosPlaced)
    {
        ERosterPositionType rosterPosNew;
        ERosterPositionType rosterPosOld;
        string playerID;
        bool bSwapWorked = false;

        rosterPosNew = GetMostReasonableRosterSlotForPlayer(strID, ERosterPositionType.Inactive);
        rosterPosPlaced = rosterPosNew;

        // For example, a new 4-star WR with a 5-star WR1 and a 3-star WR2 takes WR2. The 3-star
        // WR, starting from WR2, loses at WR1 and at WR2 (now 4 stars), then takes Flex if the
        // Flex player is rated 2. That player then searches from Flex.
        while (rosterPosNew != ERosterPositionType.Inactive)
        {
            playerID = GetID(rosterPosNew);
            SwapWithInactive(strID, rosterPosNew);
            // The displaced ID, read before the swap, becomes the next player to place.
            strID = playerID;
            rosterPosOld = rosterPosNew;
            bSwapWorked = true;
            rosterPosNew = GetMostReasonableRosterSlotForPlayer(strID, rosterPosOld);
        }

        return bSwapWorked;
    }

    /// <summary>
    /// Resolves rosterPosOld to a position group and lists up to four candidate slots in priority
    /// order. It returns the first slot whose occupant this player beats according to
    /// IsPlayerBetterThanPersonCurrentlyInRosterSlot, or Inactive when there is none. strID must
    /// resolve to player data.
    /// </summary>
    public ERosterPositionType GetMostReasonableRosterSlotForPlayer(string strID, ERosterPositionType rosterPosOld)
    {
        ERosterPositionType rosterPosHigh1 = ERosterPositionType.Inactive;
        ERosterPositionType rosterPosHigh2 = ERosterPositionType.Inactive;
        ERosterPositionType rosterPosHigh3 = ERosterPositionType.Inactive;
        ERosterPositionType rosterPosHigh4 = ERosterPositionType.Inactive;
        PlayerData playerData = AppManager.Instance.PlayerDataList.getByID(strID);

        // Inactive gives no group, and Flex and KR accept several positions, so for these the
        // player's own position picks the starting slot. A WR displaced from Flex therefore
        // restarts from WR1 and can land back in WR1 or WR2.
        switch (rosterPosOld)
        {
            case ERosterPositionType.Inactive:
            case ERosterPositionType.Flex:
            case ERosterPositionType.KR:
                // Tests for exact enum equality, so a value other than these single positions
                // leaves rosterPosOld unchanged. Inactive, Flex and KR then fall to the default
                // case below and the method returns Inactive.
                switch (playerData.PlayerPosition)
                {
                    case EPlayerPosition.QB:
                        rosterPosOld = ERosterPositionType.First;
                        break;

                    case EPlayerPosition.RB:
                        rosterPosOld = ERosterPositionType.RB;
                        break;

                    case EPlayerPosition.WR:
                        rosterPosOld = ERosterPositionType.WR1;
                        break;

                    case EPlayerPosition.TE:
                        rosterPosOld = ERosterPositionType.TE1;
                        break;

                    case EPlayerPosition.OL:
                        rosterPosOld = ERosterPositionType.OL1;
                        break;

                    case EPlayerPosition.DL:
                        rosterPosOld = ERosterPositionType.DL1;
                        break;

                    case EPlayerPosition.LB:
                        rosterPosOld = ERosterPositionType.LB1;
                        break;

                    case EPlayerPosition.DB:
                        rosterPosOld = ERosterPositionType.DB1;
                        break;

                    case EPlayerPosition.K:
                        rosterPosOld = ERosterPositionType.K;
                        break;

                    case EPlayerPosition.P:
                        rosterPosOld = ERosterPositionType.P;
                        break;
                }
                break;
        }

        // Each case lists its group's slots in priority order. FB maps to the RB group, which also
        // tries Flex, KR and then FB. The WR group tries Flex and KR after its own two slots; both
        // of those masks accept these positions.
        switch (rosterPosOld)
        {
            case ERosterPositionType.First:
                {
                    rosterPosHigh1 = ERosterPositionType.First;
                    break;
                }
            case ERosterPositionType.RB:
            case ERosterPositionType.FB:
                {
                    rosterPosHigh1 = ERosterPositionType.RB;
                    rosterPosHigh2 = ERosterPositionType.Flex;
                    rosterPosHigh3 = ERosterPositionType.KR;
                    rosterPosHigh4 = ERosterPositionType.FB;
                    break;
                }
            case ERosterPositionType.WR1:
            case ERosterPositionType.WR2:
                {
                    rosterPosHigh1 = ERosterPositionType.WR1;
                    rosterPosHigh2 = ERosterPositionType.WR2;
                    rosterPosHigh3 = ERosterPositionType.Flex;
                    rosterPosHigh4 = ERosterPositionType.KR;
                    break;
                }
            case ERosterPositionType.TE1:
            case ERosterPositionType.TE2:
                {
                    rosterPosHigh1 = ERosterPositionType.TE1;
                    rosterPosHigh2 = ERosterPositionType.TE2;
                    break;
                }
            case ERosterPositionType.OL1:
            case ERosterPositionType.OL2:
            case ERosterPositionType.OL3:
                {
                    rosterPosHigh1 = ERosterPositionType.OL1;
                    rosterPosHigh2 = ERosterPositionType.OL2;
                    rosterPosHigh3 = ERosterPositionType.OL3;
                    break;
                }
            case ERosterPositionType.DL1:
            case ERosterPositionType.DL2:
                {
                    rosterPosHigh1 = ERosterPositionType.DL1;
                    rosterPosHigh2 = ERosterPositionType.DL2;
                    break;
                }
            case ERosterPositionType.LB1:
            case ERosterPositionType.LB2:
            case ERosterPositionType.LB3:
                {
                    rosterPosHigh1 = ERosterPositionType.LB1;
                    rosterPosHigh2 = ERosterPositionType.LB2;
                    rosterPosHigh3 = ERosterPositionType.LB3;
                    break;
                }
            case ERosterPositionType.DB1:
            case ERosterPositionType.DB2:
            case ERosterPositionType.DB3:
            case ERosterPositionType.DB4:
                {
                    rosterPosHigh1 = ERosterPositionType.DB1;
                    rosterPosHigh2 = ERosterPositionType.DB2;
                    rosterPosHigh3 = ERosterPositionType.DB3;
                    rosterPosHigh4 = ERosterPositionType.DB4;
                    break;
                }
            case ERosterPositionType.K:
                {
                    rosterPosHigh1 = ERosterPositionType.K;
                    break;
                }
            case ERosterPositionType.P:
                {
                    rosterPosHigh1 = ERosterPositionType.P;
                    break;
                }
            // Reached for Flex, KR, Inactive and any slot without a case, leaving every candidate
            // Inactive.
            default:
                {
                    break;
                }
        }
        // Check if adding the player would raise the rank
        ERosterPositionType rosterPos;
        ERosterPositionType rosterPosMostReasonable = ERosterPositionType.Inactive;
        // Candidates are tried in order, and the chain stops at the first unset one. For example,
        // a TE coming from TE2 tries TE1 and then TE2, and returns Inactive if neither occupant is
        // beaten.
        if (rosterPosHigh1 != ERosterPositionType.Inactive)
        {
            rosterPos = rosterPosHigh1;
            if (IsPlayerBetterThanPersonCurrentlyInRosterSlot(playerData, rosterPos))
            {
                rosterPosMostReasonable = rosterPos;
            }
            else if (rosterPosHigh2 != ERosterPositionType.Inactive)
            {
                rosterPos = rosterPosHigh2;
                if (IsPlayerBetterThanPersonCurrentlyInRosterSlot(playerData, rosterPos))
                {
                    rosterPosMostReasonable = rosterPos;
                }
                else if (rosterPosHigh3 != ERosterPositionType.Inactive)
                {
                    rosterPos = rosterPosHigh3;
                    if (IsPlayerBetterThanPersonCurrentlyInRosterSlot(playerData, rosterPos))
                    {
                        rosterPosMostReasonable = rosterPos;
                    }
                    else if (rosterPosHigh4 != ERosterPositionType.Inactive)
                    {
                        rosterPos = rosterPosHigh4;
                        if (IsPlayerBetterThanPersonCurrentlyInRosterSlot(playerData, rosterPos))
                        {
                            rosterPosMostReasonable = rosterPos;
                        }
                    }

                }
            }

        }

        return rosterPosMostReasonable;
    }

    /// <summary>
    /// A strictly higher OverallRating wins. On an exact tie between players of the same position,
    /// the categories GetRatingsToShow lists for rosterPos are summed for each player, and a
    /// strictly larger total wins. A null list, equal totals or different positions mean not
    /// better. For example, two 4-star WRs with category sums 22 and 20 make the first better. The
    /// slot must hold a player that resolves in PlayerDataList.
    /// </summary>
    private bool IsPlayerBetterThanPersonCurrentlyInRosterSlot(PlayerData playerData, ERosterPositionType rosterPos)
    {
        bool bIsBetter = false;
        string strID = GetID(rosterPos);
        PlayerData playerDataAtRosterPos = AppManager.Instance.PlayerDataList.getByID(strID);
        if(playerData.OverallRating > playerDataAtRosterPos.OverallRating)
        {
            bIsBetter = true;
        }
        else if( (playerData.OverallRating == playerDataAtRosterPos.OverallRating) && (playerData.PlayerPosition == playerDataAtRosterPos.PlayerPosition))
        {
            EPlayerRatingType[] ratingsToShow;
            // The category list comes from the newcomer's data, and both players are scored on
            // that same list.
            ratingsToShow = playerData.GetRatingsToShow(rosterPos);
            if(ratingsToShow != null)
            {
                float newPlayerRatingTot = 0;
                float currentPlayerRatingTot = 0;
                foreach (var ratingType in ratingsToShow)
                {
                    newPlayerRatingTot += playerData.GetValueForRatingCategory(ratingType);
                    currentPlayerRatingTot += playerDataAtRosterPos.GetValueForRatingCategory(ratingType);
                }
                if (newPlayerRatingTot > currentPlayerRatingTot)
                {
                    bIsBetter = true;
                }
            }
        }

            return bIsBetter;
    }

    /// <summary>
    /// Looks at the listed starting slots, which leave out FB, TE2 and the special teams slots. It
    /// returns the slot with the lowest OverallRating only if no other listed slot ties it, and
    /// Inactive otherwise. For example, ratings 3, 2, 4 give the 2's slot, while 3, 2, 2 give
    /// Inactive. Ratings equal to the 5.0 start value count as ties, so an all-5 lineup also gives
    /// Inactive.
    /// </summary>
    public ERosterPositionType GetSinglePositionToImprove()
    {
        ERosterPositionType[] rosterPositionsToConsiderImproving = new ERosterPositionType[] {
                                                                    ERosterPositionType.First,
                                                                    ERosterPositionType.RB,
                                                                    ERosterPositionType.WR1,
                                                                    ERosterPositionType.WR2,
                                                                    ERosterPositionType.Flex,
                                                                    ERosterPositionType.TE1,
                                                                    ERosterPositionType.OL1,
                                                                    ERosterPositionType.OL2,
                                                                    ERosterPositionType.OL3,
                                                                    ERosterPositionType.DL1,
                                                                    ERosterPositionType.DL2,
                                                                    ERosterPositionType.LB1,
                                                                    ERosterPositionType.LB2,
                                                                    ERosterPositionType.LB3,
                                                                    ERosterPositionType.DB1,
                                                                    ERosterPositionType.DB2,
                                                                    ERosterPositionType.DB3,
                                                                    ERosterPositionType.DB4
                                                                    };
        const float maxRating = 5.0f;
        float lowestRating = maxRating;
        int nNumberOfPositionsTiedForLowest = 0;
        ERosterPositionType lowestRatingPlayerPosition = ERosterPositionType.Inactive;

        for (int iPos = 0; iPos < rosterPositionsToConsiderImproving.Length; iPos++)
        {
            string strID;
            PlayerData playerData; 
            strID = GetID(rosterPositionsToConsiderImproving[iPos]);
            playerData = AppManager.Instance.PlayerDataList.getByID(strID);

            // A strict less-than marks a new minimum and resets the tie count to 1.
            // Mathf.Approximately then counts near-equal floats as ties.
            if(playerData.OverallRating < lowestRating)
            {
                lowestRating = playerData.OverallRating;
                nNumberOfPositionsTiedForLowest = 1;
                lowestRatingPlayerPosition = rosterPositionsToConsiderImproving[iPos];
            }
            else if(UnityEngine.Mathf.Approximately(playerData.OverallRating, lowestRating))
            {
                nNumberOfPositionsTiedForLowest++;
            }
        }

        if(nNumberOfPositionsTiedForLowest == 1)
        {
            return lowestRatingPlayerPosition;
        }

        return ERosterPositionType.Inactive;
    }
    
    /// <summary>
    /// When bDisciplineProblem is set, returns 1.0 without reading the roster. Otherwise averages
    /// RunBlockRating over OL1 through OL3, skipping empty slots and IDs without player data, and
    /// returns 0 when none count. For example, ratings of 3 and 5 with one empty slot give 8 / 2 =
    /// 4.
    /// </summary>
    public float GetAverageRunBlockRatingForOL(bool bDisciplineProblem)
    {
        if (bDisciplineProblem)
        {
            return 1.0f;
        }

        ERosterPositionType pos;
        PlayerData playerData;
        string playerId;
        int playerCount = 0;
        float totalRunBlock = 0.0f;
        float retValue = 0.0f;

        for (pos = ERosterPositionType.OL1; pos <= ERosterPositionType.OL3; pos++)
        {
            playerId = GetID(pos);
            if (playerId != null)
            {
                playerData = AppManager.Instance.PlayerDataList.getByID(playerId);
                if (playerData != null)
                {
                    totalRunBlock += playerData.RunBlockRating;
                    playerCount++;
                }
            }
        }

        if (playerCount > 0)
        {
            retValue = totalRunBlock / ((float)playerCount);
        }

        return retValue;
    }

    /// <summary>
    /// Same shape as the run-block average, using PassBlockRating. Skipped slots lower the divisor
    /// rather than pulling the average toward 0.
    /// </summary>
    public float GetAveragePassBlockRatingForOL(bool bDisciplineProblem)
    {
        if (bDisciplineProblem)
        {
            return 1.0f;
        }

        ERosterPositionType pos;
        PlayerData playerData;
        string playerId;
        int playerCount = 0;
        float totalPassBlock = 0.0f;
        float retValue = 0.0f;

        for (pos = ERosterPositionType.OL1; pos <= ERosterPositionType.OL3; pos++)
        {
            playerId = GetID(pos);
            if (playerId != null)
            {
                playerData = AppManager.Instance.PlayerDataList.getByID(playerId);
                if (playerData != null)
                {
                    totalPassBlock += playerData.PassBlockRating;
                    playerCount++;
                }
            }
        }

        if (playerCount > 0)
        {
            retValue = totalPassBlock / ((float)playerCount);
        }

        return retValue;
    }

    /// <summary>
    /// Takes no discipline flag. Averages DisciplineRating over the OL slots that resolve to player
    /// data, and returns 0 if none do.
    /// </summary>
    public float GetAverageDisciplineRatingForOL()
    {
        ERosterPositionType pos;
        PlayerData playerData;
        string playerId;
        int playerCount = 0;
        float totalDisciplineRating = 0.0f;
        float retValue = 0.0f;

        for (pos = ERosterPositionType.OL1; pos <= ERosterPositionType.OL3; pos++)
        {
            playerId = GetID(pos);
            if (playerId != null)
            {
                playerData = AppManager.Instance.PlayerDataList.getByID(playerId);
                if (playerData != null)
                {
                    totalDisciplineRating += playerData.DisciplineRating;
                    playerCount++;
                }
            }
        }

        if (playerCount > 0)
        {
            retValue = totalDisciplineRating / ((float)playerCount);
        }

        return retValue;
    }

    /// <summary>
    /// Covers the enum range DL1 through DL2. The flag returns 1.0 as in the OL averages. For
    /// example, stop-run ratings of 2 and 4 give 3.
    /// </summary>
    public float GetAverageStopRunRatingForDL(bool bDisciplineProblem)
    {
        if (bDisciplineProblem)
        {
            return 1.0f;
        }

        ERosterPositionType pos;
        PlayerData playerData;
        string playerId;
        int playerCount = 0;
        float totalStopRun = 0.0f;
        float retValue = 0.0f;

        for (pos = ERosterPositionType.DL1; pos <= ERosterPositionType.DL2; pos++)
        {
            playerId = GetID(pos);
            if (playerId != null)
            {
                playerData = AppManager.Instance.PlayerDataList.getByID(playerId);
                if (playerData != null)
                {
                    totalStopRun += playerData.StopRunRating;
                    playerCount++;
                }
            }
        }

        if (playerCount > 0)
        {
            retValue = totalStopRun / ((float)playerCount);
        }

        return retValue;
    }

    /// <summary>
    /// Averages PassRushRating over the DL range, with the same flag short-cut and the same 0
    /// result when no slot counts.
    /// </summary>
    public float GetAveragePassRushRatingForDL(bool bDisciplineProblem)
    {
        if (bDisciplineProblem)
        {
            return 1.0f;
        }

        ERosterPositionType pos;
        PlayerData playerData;
        string playerId;
        int playerCount = 0;
        float totalPassRush = 0.0f;
        float retValue = 0.0f;

        for (pos = ERosterPositionType.DL1; pos <= ERosterPositionType.DL2; pos++)
        {
            playerId = GetID(pos);
            if (playerId != null)
            {
                playerData = AppManager.Instance.PlayerDataList.getByID(playerId);
                if (playerData != null)
                {
                    totalPassRush += playerData.PassRushRating;
                    playerCount++;
                }
            }
        }

        if (playerCount > 0)
        {
            retValue = totalPassRush / ((float)playerCount);
        }

        return retValue;
    }

    /// <summary>
    /// Takes no flag. Averages DisciplineRating over the DL slots that resolve to player data.
    /// </summary>
    public float GetAverageDisciplineRatingForDL()
    {
        ERosterPositionType pos;
        PlayerData playerData;
        string playerId;
        int playerCount = 0;
        float totalDisciplineRating = 0.0f;
        float retValue = 0.0f;

        for (pos = ERosterPositionType.DL1; pos <= ERosterPositionType.DL2; pos++)
        {
            playerId = GetID(pos);
            if (playerId != null)
            {
                playerData = AppManager.Instance.PlayerDataList.getByID(playerId);
                if (playerData != null)
                {
                    totalDisciplineRating += playerData.DisciplineRating;
                    playerCount++;
                }
            }
        }

        if (playerCount > 0)
        {
            retValue = totalDisciplineRating / ((float)playerCount);
        }

        return retValue;
    }

    /// <summary>
    /// Averages over LB1 through LB3. For example, stop-run ratings of 2, 3 and 4 give 3; with LB3
    /// empty, 2 and 3 give 2.5.
    /// </summary>
    public float GetAverageStopRunRatingForLB()
    {
        ERosterPositionType pos;
        PlayerData playerData;
        string playerId;
        int playerCount = 0;
        float totalStopRun = 0.0f;
        float retValue = 0.0f;

        for (pos = ERosterPositionType.LB1; pos <= ERosterPositionType.LB3; pos++)
        {
            playerId = GetID(pos);
            if (playerId != null)
            {
                playerData = AppManager.Instance.PlayerDataList.getByID(playerId);
                if (playerData != null)
                {
                    totalStopRun += playerData.StopRunRating;
                    playerCount++;
                }
            }
        }

        if (playerCount > 0)
        {
            retValue = totalStopRun / ((float)playerCount);
        }

        return retValue;
    }

    /// <summary>
    /// Averages PassCoverRating over the LB range, skipping empty or unknown slots.
    /// </summary>
    public float GetAveragePassCoverRatingForLB()
    {
        ERosterPositionType pos;
        PlayerData playerData;
        string playerId;
        int playerCount = 0;
        float totalPassCover = 0.0f;
        float retValue = 0.0f;

        for (pos = ERosterPositionType.LB1; pos <= ERosterPositionType.LB3; pos++)
        {
            playerId = GetID(pos);
            if (playerId != null)
            {
                playerData = AppManager.Instance.PlayerDataList.getByID(playerId);
                if (playerData != null)
                {
                    totalPassCover += playerData.PassCoverRating;
                    playerCount++;
                }
            }
        }

        if (playerCount > 0)
        {
            retValue = totalPassCover / ((float)playerCount);
        }

        return retValue;
    }

    /// <summary>
    /// Averages BlitzRating over the LB range, returning 0 when no slot counts.
    /// </summary>
    public float GetAverageBlitzRatingForLB()
    {
        ERosterPositionType pos;
        PlayerData playerData;
        string playerId;
        int playerCount = 0;
        float totalBlitz = 0.0f;
        float retValue = 0.0f;

        for (pos = ERosterPositionType.LB1; pos <= ERosterPositionType.LB3; pos++)
        {
            playerId = GetID(pos);
            if (playerId != null)
            {
                playerData = AppManager.Instance.PlayerDataList.getByID(playerId);
                if (playerData != null)
                {
                    totalBlitz += playerData.BlitzRating;
                    playerCount++;
                }
            }
        }

        if (playerCount > 0)
        {
            retValue = totalBlitz / ((float)playerCount);
        }

        return retValue;
    }

    /// <summary>
    /// Averages over DB1 through DB4. For example, four filled slots rated 1, 2, 3 and 2 give 8 / 4
    /// = 2.
    /// </summary>
    public float GetAverageStopRunRatingForDB()
    {
        ERosterPositionType pos;
        PlayerData playerData;
        string playerId;
        int playerCount = 0;
        float totalStopRun = 0.0f;
        float retValue = 0.0f;

        for (pos = ERosterPositionType.DB1; pos <= ERosterPositionType.DB4; pos++)
        {
            playerId = GetID(pos);
            if (playerId != null)
            {
                playerData = AppManager.Instance.PlayerDataList.getByID(playerId);
                if (playerData != null)
                {
                    totalStopRun += playerData.StopRunRating;
                    playerCount++;
                }
            }
        }

        if (playerCount > 0)
        {
            retValue = totalStopRun / ((float)playerCount);
        }

        return retValue;
    }

    /// <summary>
    /// Averages PassCoverRating over the DB range, skipping empty or unknown slots.
    /// </summary>
    public float GetAveragePassCoverRatingForDB()
    {
        ERosterPositionType pos;
        PlayerData playerData;
        string playerId;
        int playerCount = 0;
        float totalPassCover = 0.0f;
        float retValue = 0.0f;

        for (pos = ERosterPositionType.DB1; pos <= ERosterPositionType.DB4; pos++)
        {
            playerId = GetID(pos);
            if (playerId != null)
            {
                playerData = AppManager.Instance.PlayerDataList.getByID(playerId);
                if (playerData != null)
                {
                    totalPassCover += playerData.PassCoverRating;
                    playerCount++;
                }
            }
        }

        if (playerCount > 0)
        {
            retValue = totalPassCover / ((float)playerCount);
        }

        return retValue;
    }

    /// <summary>
    /// Averages DefenseHandsRating over the DB range, returning 0 when no slot counts.
    /// </summary>
    public float GetAverageDefenseHandsRatingForDB()
    {
        ERosterPositionType pos;
        PlayerData playerData;
        string playerId;
        int playerCount = 0;
        float totalDefenseHands = 0.0f;
        float retValue = 0.0f;

        for (pos = ERosterPositionType.DB1; pos <= ERosterPositionType.DB4; pos++)
        {
            playerId = GetID(pos);
            if (playerId != null)
            {
                playerData = AppManager.Instance.PlayerDataList.getByID(playerId);
                if (playerData != null)
                {
                    totalDefenseHands += playerData.DefenseHandsRating;
                    playerCount++;
                }
            }
        }

        if (playerCount > 0)
        {
            retValue = totalDefenseHands / ((float)playerCount);
        }

        return retValue;
    }

    /// <summary>
    /// When the user's inactive list holds more than 30 IDs, removes the single lowest-rated
    /// player, skipping strExcludeID and IDs without player data. One call removes at most one ID,
    /// so a list of 33 drops to 32. A missing InactivePlayers or PlayerIds makes it do nothing.
    /// </summary>
    public void EnsureNotTooManyInactives(string strExcludeID = null)
    {
        InactivePlayers inactives = AppManager.Instance.UserData.InactivePlayers;

        if (inactives != null && (inactives.PlayerIds != null))
        {
            const int maxInactives = 30;
            if (inactives.PlayerIds.Count > maxInactives)
            {
                // Remove player with lowest rating

                int iInactive;
                // Starting at 6.0 lets any rating below 6 qualify. The strict less-than keeps the
                // earliest of several tied lowest players.
                const float maxRating = 6.0f;
                float lowestRating = maxRating;
                string lowestRatingPlayerID = null;


                for (iInactive = 0; iInactive < inactives.PlayerIds.Count; iInactive++)
                {
                    PlayerData playerData; 
                    // String != compares by value. With the default null exclusion, no real ID is
                    // skipped.
                    if(inactives.PlayerIds[iInactive] != strExcludeID )
                    {
                        playerData = AppManager.Instance.PlayerDataList.getByID(inactives.PlayerIds[iInactive]);
                        if ((playerData != null) && (playerData.OverallRating < lowestRating))
                        {
                            lowestRating = playerData.OverallRating;
                            lowestRatingPlayerID = inactives.PlayerIds[iInactive];
                        }
                    }
                }

                // Stays null when every ID was excluded or unknown, or none rated below 6; then
                // nothing is removed. List.Remove deletes only the first occurrence of the chosen
                // ID.
                if (lowestRatingPlayerID != null)
                {
                    inactives.PlayerIds.Remove(lowestRatingPlayerID);
                }

            }
        }
    }

    /// <summary>
    /// Builds a weighted sum. The RB's speed and durability average counts 0.5, the QB's
    /// ScrambleRating 0.125, the FB's speed and durability average 0.125, and each OL's
    /// RunBlockRating 0.0833, about 0.25 for all three. The weights therefore total about 1. Empty
    /// or unknown slots add nothing.
    /// </summary>
    public float GetRushingRatingCheckmarksPctOfMaxScore()
    {
        float retVal = 0.0f;
        PlayerData playerData;
        // Consider RB as contributing with the average of speed and durability
        string playerId = GetID(ERosterPositionType.RB);
        playerData = AppManager.Instance.PlayerDataList.getByID(playerId);

        if (playerData != null)
        {
            retVal += 0.5f * ((playerData.SpeedRating + playerData.DurabilityRating) * 0.5f);
        }

        // Consider QB as contributing with the scramble score
        playerId = GetID(ERosterPositionType.First);
        playerData = AppManager.Instance.PlayerDataList.getByID(playerId);

        if (playerData != null)
        {
            retVal += 0.125f * playerData.ScrambleRating;
        }

        // Consider FB as contributing with the average of speed and durability
        playerId = GetID(ERosterPositionType.FB);
        playerData = AppManager.Instance.PlayerDataList.getByID(playerId);

        if (playerData != null)
        {
            retVal += 0.125f * (playerData.SpeedRating + playerData.DurabilityRating) * 0.5f;
        }

        // Consider OL as contributing linearly with the run block score
        ERosterPositionType pos;
        for (pos = ERosterPositionType.OL1; pos <= ERosterPositionType.OL3; pos++)
        {
            playerId = GetID(pos);
            playerData = AppManager.Instance.PlayerDataList.getByID(playerId);
            if (playerData != null)
            {
                retVal += 0.0833f * playerData.RunBlockRating;
            }
        }

        // Maps the sum so that 1 gives 0 and 9 gives 1. With every rating at 5 the sum is about 5,
        // giving (5 - 1) / 8 = 0.5. With nothing filled it is (0 - 1) / 8 = -0.125.
        retVal = (retVal - 1.0f) / 8;

        return retVal;
    }


    /// <summary>
    /// The QB's arm and vision average counts 0.4. Each slot from WR1 through TE1 counts 0.08 of
    /// its star value, each slot from FB through TE2 counts 0.04, and each OL's PassBlockRating
    /// counts 0.067.
    /// </summary>
    public float GetPassingRatingCheckmarksPctOfMaxScore()
    {
        float retVal = 0.0f;
        PlayerData playerData;

        // Consider QB as contributing with the average of arm and vision
        string thisPlayerId = GetID(ERosterPositionType.First);
        playerData = AppManager.Instance.PlayerDataList.getByID(thisPlayerId);

        if (playerData != null)
        {
            retVal += 0.4f * ((playerData.ArmRating + playerData.VisionRating) * 0.5f);
        }

        // Consider each WR, the Flex and TE1 as contributing linearly
        ERosterPositionType pos;
        float _5StarValue;
        for (pos = ERosterPositionType.WR1; pos <= ERosterPositionType.TE1; pos++)
        {
            thisPlayerId = GetID(pos);
            playerData = AppManager.Instance.PlayerDataList.getByID(thisPlayerId);
            if (playerData != null)
            {
                // OverallRating * 2 - 1 turns stars into a value where 1 gives 1, 3 gives 5 and 5
                // gives 9, the range the final (x - 1) / 8 maps onto 0 to 1. For example, a 4-star
                // receiver adds 0.08 * 7 = 0.56.
                _5StarValue = playerData.OverallRating * 2.0f - 1.0f;
                retVal += 0.08f * _5StarValue;
            }
        }

        // Consider FB and TE2 as contributing linearly
        for (pos = ERosterPositionType.FB; pos <= ERosterPositionType.TE2; pos++)
        {
            thisPlayerId = GetID(pos);
            playerData = AppManager.Instance.PlayerDataList.getByID(thisPlayerId);
            if (playerData != null)
            {
                _5StarValue = playerData.OverallRating * 2.0f - 1.0f;
                retVal += 0.04f * _5StarValue;
            }
        }

        // Consider OL as contributing linearly with the pass block score
        for (pos = ERosterPositionType.OL1; pos <= ERosterPositionType.OL3; pos++)
        {
            thisPlayerId = GetID(pos);
            playerData = AppManager.Instance.PlayerDataList.getByID(thisPlayerId);
            if (playerData != null)
            {
                retVal += 0.067f * playerData.PassBlockRating;
            }
        }

        // Uses the same normalization as the rushing score, so a sum of 9 gives 1.0.
        retVal = (retVal - 1.0f) / 8;

        return retVal;
    }

    /// <summary>
    /// Each slot from DL1 through DB4 adds 0.1111 times its star value; across nine filled slots
    /// the weights total 0.9999. For example, all 3-star players give 9 * 0.1111 * 5 ≈ 5.0, so the
    /// result is about 0.5.
    /// </summary>
    public float GetDefenseRatingCheckmarksPctOfMaxScore()
    {
        float retVal = 0.0f;
        PlayerData playerData;

        float _5StarValue;
        for (ERosterPositionType pos = ERosterPositionType.DL1; 
                                    pos <= ERosterPositionType.DB4; 
                                    pos++)
        {
            string thisPlayerId = GetID(pos);
            playerData = AppManager.Instance.PlayerDataList.getByID(thisPlayerId);
            if (playerData != null)
            {
                _5StarValue = playerData.OverallRating * 2.0f - 1.0f;
                retVal += 0.1111f * _5StarValue;
            }
        }

        retVal = (retVal - 1.0f) / 8;

        return retVal;
    }

    /// <summary>
    /// K, P and KR are weighted 0.5, 0.3 and 0.2. For example, a 5-star K, 3-star P and 2-star
    /// returner give 4.5 + 1.5 + 0.6 = 6.6, and then (6.6 - 1) / 8 = 0.7.
    /// </summary>
    public float GetSpecialTeamsRatingCheckmarksPctOfMaxScore()
    {
        float retVal = 0.0f;
        PlayerData playerData;

        float _5StarValue;
        for (ERosterPositionType pos = ERosterPositionType.K;
                                    pos <= ERosterPositionType.KR;
                                    pos++)
        {
            string thisPlayerId = GetID(pos);
            playerData = AppManager.Instance.PlayerDataList.getByID(thisPlayerId);
            if (playerData != null)
            {
                if (pos == ERosterPositionType.K)
                {
                    _5StarValue = playerData.OverallRating * 2.0f - 1.0f;
                    retVal += 0.5f * _5StarValue;
                }
                else if (pos == ERosterPositionType.P)
                {
                    _5StarValue = playerData.OverallRating * 2.0f - 1.0f;
                    retVal += 0.3f * _5StarValue;
                }
                else if (pos == ERosterPositionType.KR)
                {
                    _5StarValue = playerData.OverallRating * 2.0f - 1.0f;
                    retVal += 0.2f * _5StarValue;
                }
            }
        }

        retVal = (retVal - 1.0f) / 8;
        return retVal;
    }

    // Overall position Enums
    public static ERosterPositionType[] aRosterPositionsSkillPositions = {
        ERosterPositionType.First,
        ERosterPositionType.RB,
        ERosterPositionType.WR1,
        ERosterPositionType.WR2,
        ERosterPositionType.TE1,
        ERosterPositionType.Flex,
        ERosterPositionType.FB,
        ERosterPositionType.TE2
    };
    public static ERosterPositionType[] aRosterPositionsOffensiveLine = {
        ERosterPositionType.OL1,
        ERosterPositionType.OL2,
        ERosterPositionType.OL3
    };
    public static ERosterPositionType[] aRosterPositionsSpecialTeams = {
        ERosterPositionType.K,
        ERosterPositionType.P,
        ERosterPositionType.KR
    };
    public static ERosterPositionType[] aRosterPositionsDefense = {
        ERosterPositionType.DL1,
        ERosterPositionType.DL2,
        ERosterPositionType.LB1,
        ERosterPositionType.LB2,
        ERosterPositionType.LB3,
        ERosterPositionType.DB1,
        ERosterPositionType.DB2,
        ERosterPositionType.DB3,
        ERosterPositionType.DB4
    };

    /// <summary>
    /// Compares IDs slot by slot from First up to, but not including, Inactive, using string value
    /// equality, and returns false at the first difference. A slot empty on both sides counts as
    /// equal. The inactive lists are not compared.
    /// </summary>
    public static bool AreTwoActiveRostersTheSame(RosterData rosterData1, RosterData rosterData2)
    {
        for (ERosterPositionType pos = ERosterPositionType.First; pos < ERosterPositionType.Inactive; ++pos)
        {
            if (rosterData1.GetID(pos) != rosterData2.GetID(pos))
            {
                return false;
            }
        }

        return true;
    }
}
