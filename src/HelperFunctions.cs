using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Small helpers shared by the screens.
/// </summary>
public static class HelperFunctions
{
    private static readonly string[] GameplayHints =
    {
        "Tired players play worse. Energy Bars get your team back to full strength.",
        "Don't like the play call? Use an Audible to run a different play.",
        "Tap anywhere to pass to the receiver who is open.",
        "Receivers covered? Throw the Outlet Pass.",
        "On 4th down you can punt, kick a field goal or go for it.",
        "After a touchdown, going for two is worth 2 points instead of 1.",
        "An onside kick can win the ball back, but a failed one gives the other team a short field.",
    };

    private static readonly string[] MenuHints =
    {
        "Win division games to reach the playoffs and move up a division.",
        "Draft picks bring new players to your roster.",
        "Upgrades make your whole team better.",
        "Franchise players join your roster for a number of games.",
        "Join a league to play a season against other teams.",
        "Bonus games let you play against the computer at any time.",
        "Blitz games are short matches played for Gold and Cash.",
    };

    /// <summary>
    /// A tip for the loading screen, picked at random: about the menus when the menus are
    /// loading (bLoadingMenu), else about playing the game.
    /// </summary>
    public static string DetermineAndGetHintToShow(bool bLoadingMenu)
    {
        string[] hints = bLoadingMenu ? MenuHints : GameplayHints;
        return Strings.GetString(hints[Random.Range(0, hints.Length)]);
    }
}
