using System;
using UnityEngine;

/// <summary>
/// Opens the user's turn with the state of the game (the teams, the last drive's outcome, the
/// score, the quarter and clock, and up to two extra lines on the key play), each line in the
/// colour the HUD picked. The user then plays the turn, lets the turn play itself, or lets the
/// rest of the game play itself; each button runs its action and closes the dialog.
/// </summary>
public class DialogStartOfTurn : UIDialog
{
    public UILabel Text1Label;
    public UILabel Text2Label;
    public UILabel Text3Label;
    public UILabel Text4Label;
    public UILabel TextExtraLabel;
    public UILabel TextExtra2Label;

    private Action _onPlay;
    private Action _onAutoplay;
    private Action _onAutoplayWholeGame;

    /// <summary>
    /// Any of the actions may be null; its button then only closes the dialog.
    /// </summary>
    public void Init(GameData activeGame, Action onPlay, Action onAutoplay, Action onAutoplayWholeGame,
                     string text1, string text2, string text3, string text4, string textExtra, string textExtra2,
                     Color32 colorText1, Color32 colorText2, Color32 colorText3, Color32 colorText4,
                     Color32 colorTextExtra, Color32 colorTextExtra2)
    {
        _onPlay = onPlay;
        _onAutoplay = onAutoplay;
        _onAutoplayWholeGame = onAutoplayWholeGame;

        SetLine(Text1Label, text1, colorText1);
        SetLine(Text2Label, text2, colorText2);
        SetLine(Text3Label, text3, colorText3);
        SetLine(Text4Label, text4, colorText4);
        SetLine(TextExtraLabel, textExtra, colorTextExtra);
        SetLine(TextExtra2Label, textExtra2, colorTextExtra2);
    }

    private static void SetLine(UILabel label, string text, Color32 color)
    {
        if (label != null)
        {
            label.text = text;
            label.color = color;
        }
    }

    public void PlayPressed()
    {
        Run(_onPlay);
    }

    public void AutoplayPressed()
    {
        Run(_onAutoplay);
    }

    public void AutoplayWholeGamePressed()
    {
        Run(_onAutoplayWholeGame);
    }

    private void Run(Action action)
    {
        if (action != null)
        {
            action();
        }
        Close();
    }
}
