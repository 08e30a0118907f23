using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// How fresh a team's players are during one game: each player's stamina left for the game and
/// for the current half. Every play a player carries, throws or catches in uses some of both; the
/// half's comes back at halftime, and an energy bar gives both back. A player is tiring once the
/// lower of the two is 0 or less (FieldingManager's stamina bands).
/// </summary>
[Serializable]
[XmlType("TeamStatus")]
public class TeamStatus
{
    /// <summary>
    /// A fresh player's stamina: two halves' worth for the game, one for the half.
    /// </summary>
    public const int iStartingStaminaForGame = 50;
    public const int iStartingStaminaForHalf = 25;

    [XmlElement("StatusOfPlayers")]
    public DictionaryOfPlayerStatus StatusOfPlayers = new DictionaryOfPlayerStatus();

    public void SetFatigueForPlayerForGame(string playerID, int stamina)
    {
        StatusOfPlayers.Set(playerID, EPlayerStatus.StaminaRemaining, stamina);
    }

    public void SetFatigueForPlayerForHalf(string playerID, int stamina)
    {
        StatusOfPlayers.Set(playerID, EPlayerStatus.StaminaRemainingThisHalf, stamina);
    }

    /// <summary>
    /// Takes the stamina a play cost off both the player's game and half stamina.
    /// </summary>
    public void UseStamina(string playerID, int amount)
    {
        if (string.IsNullOrEmpty(playerID))
        {
            return;
        }
        SetFatigueForPlayerForGame(playerID, StatusOfPlayers.Get(playerID, EPlayerStatus.StaminaRemaining) - amount);
        SetFatigueForPlayerForHalf(playerID, StatusOfPlayers.Get(playerID, EPlayerStatus.StaminaRemainingThisHalf) - amount);
    }

    /// <summary>
    /// Halftime: every player's stamina for the half is full again.
    /// </summary>
    public void ResetForNewHalf()
    {
        foreach (string playerID in new List<string>(StatusOfPlayers.Items.Keys))
        {
            SetFatigueForPlayerForHalf(playerID, iStartingStaminaForHalf);
        }
    }
}
