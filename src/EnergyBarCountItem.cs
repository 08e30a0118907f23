/*
 * Shows how many fatigued players a recharge covers and holds the callback for its button. Set
 * stores the callback, and ButtonPressed runs it only when it is not null.
 */
using UnityEngine;
using Zenmetor.Localization;

public class EnergyBarCountItem : MonoBehaviour
{
    public UILabel DescriptionLabel;
    public UILabel PlayersCountLabel;
    private System.Action _buttonPressed;

    public void Set(System.Action buttonPressed)
    {
        _buttonPressed = buttonPressed;
    }
    public void UpdateCount(int value)
    {
        // A value of 0 or 1 takes the singular word, so 1 gives "Player" and 5 gives "Players".
        string playerOrPlayersString = (value <= 1) ? Strings.GetString("Player") : Strings.GetString("Players");

        if (DescriptionLabel != null)
        {
            DescriptionLabel.text = string.Format(Strings.GetString("Recharge {0} Fatigued"), value) + " " + playerOrPlayersString;
        }
        if (PlayersCountLabel != null)
        {
            PlayersCountLabel.text = value.ToString();
        }
    }
    private void ButtonPressed()
    {
        if (_buttonPressed != null)
        {
            _buttonPressed();
        }
    }
}
