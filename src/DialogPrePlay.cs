using System;
using UnityEngine;

/// <summary>
/// The banner shown as a play is set up: the down and distance and the play called (with its
/// runner or receiver), and, when the user may still change the play, an audible button. The HUD
/// dismisses the banner once it has come in.
/// </summary>
public class DialogPrePlay : UIDialog
{
    public UILabel DownAndDistanceLabel;
    public UILabel PlayLabel;
    public GameObject AudibleButton;

    private Action _audibleAction;

    /// <summary>
    /// The audible button shows only when bIsUserAllowedToAudible is set.
    /// </summary>
    public void Init(string downAndDistance, string playAndRunner, bool bIsUserAllowedToAudible, Action handleAudible)
    {
        _audibleAction = handleAudible;

        ScreenUtil.SafeSetText(DownAndDistanceLabel, downAndDistance);
        ScreenUtil.SafeSetText(PlayLabel, playAndRunner);
        ScreenUtil.SafeSetActive(AudibleButton, bIsUserAllowedToAudible);
    }

    /// <summary>
    /// Hands the play to the audible choice, then closes the banner.
    /// </summary>
    public void AudiblePressed()
    {
        if (_audibleAction != null)
        {
            _audibleAction();
        }
        Close();
    }
}
