/*
 * Shows the current pitcher, with name, status and photo, next to up to two relief options, and
 * returns the user's pick through callbacks. Setup fills the current pitcher's details, hides the
 * section of any missing substitute, and stores the callbacks. Each button is first offered to
 * HUDController. If accepted, it runs its callback, sets Time.timeScale back to 1, and closes the
 * dialog.
 */
using UnityEngine;
using System;

public class DialogChangePitcherSelection : UIDialog {
  public UILabel player;
  public UILabel playerStatus;

  public UILabel sub1;
  public UILabel sub2;
  public UILabel playerArm;
  public UILabel playerControl;
  public UILabel playerStuff;
  public UILabel playerThrows;
  public UILabel playerInnings;
  public UILabel playerRuns;
  public UITexture PlayerPhotoTexture;

  public UILabel sub1Throws; // R/L
  public UILabel sub1Arm;
  public UILabel sub1Control;
  public UILabel sub1Stuff;

  public GameObject sub1Endurance1Full;
  public GameObject sub1Endurance1Empty;
  public GameObject sub1Endurance2Full;
  public GameObject sub1Endurance2Empty;
  public GameObject sub1Endurance3Full;
  public GameObject sub1Ensurance3Empty;

  public UILabel sub2Throws; // R/L
  public UILabel sub2Arm;
  public UILabel sub2Control;
  public UILabel sub2Stuff;

  public GameObject sub2Endurance1Full;
  public GameObject sub2Endurance1Empty;
  public GameObject sub2Endurance2Full;
  public GameObject sub2Endurance2Empty;
  public GameObject sub2Endurance3Full;
  public GameObject sub2Ensurance3Empty;

  public GameObject sub1Section;
  public GameObject sub2Section;

  private Action select1;
  private Action select2;
  private Action keepGoing;
  
  /// <summary>
  /// _teamData is accepted but not read here; only the current pitcher, the status text and whether
  /// each substitute is null affect the display.
  /// </summary>
  public void Setup(PlayerData _player, TeamData _teamData, string _playerStatus, PlayerData _sub1, PlayerData _sub2, Action _select1, Action _select2, Action _keepGoing) {
    if (player) {
      player.text = _player.Firstname + " " + _player.Lastname;
    }

    if (playerStatus) {
      playerStatus.text = _playerStatus;
    }

    if (PlayerPhotoTexture != null) {
      // The photo is loaded by a coroutine on this dialog, so it may appear after the rest of the
      // dialog.
      StartCoroutine(ImageLoader.LoadPlayerImage(_player, PlayerPhotoTexture));
    }

    // Only the presence of each substitute is used, to hide or show its section. Both section
    // objects must be assigned, because they are used without a null check.
    if (_sub1 != null) {
      sub1Section.SetActive(true);
    } else {
      sub1Section.SetActive(false);
    }

    if (_sub2 != null) {
      sub2Section.SetActive(true);
    } else {
      sub2Section.SetActive(false);
    }

    select1 = _select1;
    select2 = _select2;
    keepGoing = _keepGoing;
  }

  public void Select1() {
    // A refused click leaves the dialog open and game speed unchanged.
    if (!HUDController.Instance.ProposeClick(gameObject.GetComponent<Collider>())) {
      return;
    }

    if (select1 != null) {
      select1();
    }

    // Runs after the callback, so the game returns to normal speed once the choice has been
    // applied.
    Time.timeScale = 1.0f;

    Close();
  }

  public void Select2() {
    if (!HUDController.Instance.ProposeClick(gameObject.GetComponent<Collider>())) {
      return;
    }

    if (select2 != null) {
      select2();
    }

    Time.timeScale = 1.0f;

    Close();
  }

  /// <summary>
  /// Keeps the current pitcher; it follows the same gate, callback, speed reset and close as the
  /// two substitute choices.
  /// </summary>
  public void KeepGoing() {
    if (!HUDController.Instance.ProposeClick(gameObject.GetComponent<Collider>())) {
      return;
    }

    if (keepGoing != null) {
      keepGoing();
    }

    Time.timeScale = 1.0f;

    Close();
  }
}
