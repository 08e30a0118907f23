/*
 * Lets the user set a nickname, with local checks before the server is asked. Init records whether
 * the dialog came from the tutorial and fills in the current name and team logo.
 * ChangeNicknameAction checks the name in a fixed order, and only a name that passes every check
 * reaches Persistence.User.SetNickname. Closing from the tutorial reports the final tutorial steps
 * on both paths: when the dialog is cancelled, and when the server accepts the name.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class DialogChangeNickname : UIDialog {
  public UILabel input;
  public UILabel label;
  public UILabel dynamicLabel;
  public UILabel currentNameLabel;
  public TeamLogoItem teamLogoItem;

  /// <summary>
  /// Set by Init and read on close; when true, closing also reports the final tutorial analytics
  /// steps.
  /// </summary>
  private bool _bFromTutorial;

    public void Init(bool bFromTutorial)
    {
        _bFromTutorial = bFromTutorial;
        if (_bFromTutorial)
        {
            GameAnalytics.ReportTutorialStepCompleted("Enter_Name_Prompted", 7);
        }


        if (label != null)
        {
            label.text = Zenmetor.Localization.Strings.GetString("Set Your Name");
        }

        if (dynamicLabel != null)
        {
            dynamicLabel.text = Zenmetor.Localization.Strings.GetString("Change Nickname To:");
        }

        if (currentNameLabel != null)
        {
            currentNameLabel.text = AppManager.Instance.UserData.Name.ToUpper();
        }

        if (teamLogoItem != null)
        {
            teamLogoItem.Set(AppManager.Instance.UserData.ActiveUniform.HomeUniform, AppManager.Instance.UserData.Name);
        }
    }

  public void ChangeNicknameAction() {
    if (input != null) {
      // Surrounding spaces are trimmed, so "  Bob " is checked as "Bob".
      var name = input.text.Trim();
      // A blank name, or one equal to the current name ignoring case, is treated as a cancel
      // rather than an error. For example, "BOB" when the name is "Bob" just closes the dialog.
      if (name == string.Empty ||
          name == AppManager.Instance.UserData.Name ||
          name.ToLower() == AppManager.Instance.UserData.Name.ToLower()) {
        CancelAction();
      }
      else if (name.Length < 2 || name.Length > 16) {
        dynamicLabel.text = Zenmetor.Localization.Strings.GetString("Name should be between 2 and 16 characters");
      }
      else if (!CensorName(name)) {
        dynamicLabel.text = Zenmetor.Localization.Strings.GetString("Name is not available");
      }
      else if (!IsAlphaNumeric(name)) {
        dynamicLabel.text = Zenmetor.Localization.Strings.GetString("Name can only contain letters and numbers");
      }
      else {
        Persistence.User.SetNickname(name, OnChangeNickname);
      }
    }
  }

  /// <summary>
  /// Only ASCII letters and digits pass; spaces, accents and punctuation fail.
  /// </summary>
  private bool IsAlphaNumeric(string input) {
    return Regex.IsMatch(input, "^[a-zA-Z0-9]+$");
  }

  /// <summary>
  /// Returns true when the name is acceptable. It fails as soon as any listed word appears as a
  /// substring of the lowercased name, even inside a longer word.
  /// </summary>
  private bool CensorName(string s)
  {
    string[] badwords = AppManager.Instance.BadWords;

    int length = badwords.Length;
    for (int i = 0; i < length; i++)
    {
      if (s.ToLower().Contains(badwords[i]))
      {
        return false;
      }
    }
    return true;
  }

  /// <summary>
  /// Cancelling from the tutorial reports the same completion steps as a successful change, so the
  /// tutorial counts as finished either way.
  /// </summary>
  public void CancelAction() {
    AppManager.Instance.GameSoundManager.PlayUISlide();

    if(_bFromTutorial)
    {
      GameAnalytics.ReportTutorialStepCompleted("Name_Submitted", 8);
      GameAnalytics.ReportTutorialStepCompleted("Tutorial_Completed", 9);
      GameAnalytics.ReportTutorialCompleted();
    }

    Close();
  }

  private void OnChangeNickname(GameServer.ResponseStatus status) {
    if (status == GameServer.ResponseStatus.NO_ERROR) {
      if(_bFromTutorial)
      {
        GameAnalytics.ReportTutorialStepCompleted("Name_Submitted", 8);
        GameAnalytics.ReportTutorialStepCompleted("Tutorial_Completed", 9);
        GameAnalytics.ReportTutorialCompleted();
      }

      AppManager.Instance.GameSoundManager.PlayUISlide();
      Close();
    } else if (status == GameServer.ResponseStatus.DUPLICATE_NICKNAME) {
      var name = input.text;
      if (dynamicLabel != null) {
        dynamicLabel.text = "'" + name + "'" + Zenmetor.Localization.Strings.GetString(" is not available, try another instead?");
      }
    }
    else {
      var name = input.text;
      if (dynamicLabel != null) {
        dynamicLabel.text = "'" + name + "'" + Zenmetor.Localization.Strings.GetString(" is not valid");
      }
    }
  }
}
