/*
 * Offers a pinch-hit or pinch-run choice between the current player and up to two substitutes.
 * Setup fills the names, shows a substitute's section only when that substitute is given, and
 * stores the three callbacks. Each button is first offered to HUDController, which can refuse it.
 * An accepted button runs its callback and closes the dialog.
 */
using UnityEngine;
using System;

public class DialogChangePinchHitterSelection : UIDialog 
{
  public UILabel player;
  public UILabel sub1; 
  public UILabel sub2;
  public UILabel playerBats;
  public UILabel playerHitting;
  public UILabel playerPower;
  public UILabel playerSpeed;
  public UILabel sub1Bats;
  public UILabel sub1Hitting;
  public UILabel sub1Power;
  public UILabel sub1Speed;
  public UILabel sub2Bats;
  public UILabel sub2Hitting; 
  public UILabel sub2Power;
  public UILabel sub2Speed;

  public GameObject sub1Section;
  public GameObject sub2Section;
  public UILabel keepBatterLabel; 
  public UILabel labelPinchHit1;
  public UILabel labelPinchHit2;

  private Action select1;
  private Action select2;
  private Action keepGoing;
  
  /// <summary>
  /// bHitting only chooses the button text: true labels the substitutes "Pinch Hit", false labels
  /// them "Pinch Run".
  /// </summary>
  public void Setup(PlayerData _player, PlayerData _sub1, PlayerData _sub2, Action _select1, Action _select2, Action _keepGoing, bool bHitting) {  
    if (player) {
      player.text = _player.Firstname + " " + _player.Lastname;
    }

    if (keepBatterLabel != null) {
      string strKeepBatter = Zenmetor.Localization.Strings.GetString("Keep {0}");
      // The "Keep {0}" template is localized first and then filled with the current player's last
      // name, for example "Keep Smith".
      keepBatterLabel.text = string.Format(strKeepBatter, _player.Lastname);
    }

    // A null substitute hides its whole section, so its select button cannot be pressed. Both
    // section objects must be assigned, because they are used without a null check.
    if (_sub1 != null) {
      sub1Section.SetActive(true);

      if (sub1) {
        sub1.text = _sub1.Firstname + " " + _sub1.Lastname;
      }

      if(labelPinchHit1 != null)
      {
        if(bHitting == true)
        {
          labelPinchHit1.text = Zenmetor.Localization.Strings.GetString("Pinch Hit");
        }
        else
        {
          labelPinchHit1.text = Zenmetor.Localization.Strings.GetString("Pinch Run");
        }
      }         
    } else {
      sub1Section.SetActive(false);
    }

    if (_sub2 != null) {
      sub2Section.SetActive(true);

      if (sub2) {
        sub2.text = _sub2.Firstname + " " + _sub2.Lastname;
      }

      if(labelPinchHit2 != null)
      {
        if(bHitting == true)
        {
          labelPinchHit2.text = Zenmetor.Localization.Strings.GetString("Pinch Hit");
        }
        else
        {
          labelPinchHit2.text = Zenmetor.Localization.Strings.GetString("Pinch Run");
        }
      }         
    } else {
      sub2Section.SetActive(false);
    }

    select1 = _select1;
    select2 = _select2;
    keepGoing = _keepGoing;
  }

  public void Select1() {
    // If the HUD refuses the click, nothing runs and the dialog stays open.
    if (!HUDController.Instance.ProposeClick(gameObject.GetComponent<Collider>())) {
      return;
    }

    if (select1 != null) {
      select1();
    }

    Close();
  }

  public void Select2() {
    if (!HUDController.Instance.ProposeClick(gameObject.GetComponent<Collider>())) {
      return;
    }

    if (select2 != null) {
      select2();
    }

    Close();
  }

  /// <summary>
  /// Keeps the current player; it is gated and closed the same way as the two substitute choices.
  /// </summary>
  public void KeepGoing() {
    if (!HUDController.Instance.ProposeClick(gameObject.GetComponent<Collider>())) {
      return;
    }

    if (keepGoing != null) {
      keepGoing();
    }

    Close();
  }
}
