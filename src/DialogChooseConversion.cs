using System;
using UnityEngine;

/// <summary>
/// After a touchdown the user picks the try: the extra point kick or a two point conversion. Each
/// button reports the choice (true for going for two) and closes the dialog.
/// </summary>
public class DialogChooseConversion : UIDialog
{
    public UILabel ScoreLabel;

    private Action<bool> callback;

    /// <summary>
    /// Shows the score the try is played at. A null callback is allowed: the buttons then only
    /// close the dialog.
    /// </summary>
    public void Init(GameData activeGame, Action<bool> conversionSelectedCallback)
    {
        callback = conversionSelectedCallback;

        if (ScoreLabel != null)
        {
            ScoreLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("{0} {1} - {2} {3}"),
                                            activeGame.VisitingTeam.Name, activeGame.Scoreboard.VisitingTeamScore,
                                            activeGame.HomeTeam.Name, activeGame.Scoreboard.HomeTeamScore);
        }
    }

    public void ExtraPointPressed()
    {
        if (callback != null)
        {
            callback(false);
        }
        Close();
    }

    public void TwoPointConversionPressed()
    {
        if (callback != null)
        {
            callback(true);
        }
        Close();
    }
}
