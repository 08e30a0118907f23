/*
 * Offers up to three choices about the current pitcher, with the pitcher's photo and throwing hand
 * shown. Setup fills the text, stores the three callbacks, and shows the pitcher-change section
 * only when a first action exists. Each button is checked by HUDController, runs its callback,
 * resets Time.timeScale to 1, and dismisses the dialog through its controller.
 */
using UnityEngine;

public class DialogChangePitcher : UIDialog {
  public UILabel textLabel;
  public UILabel choice1Label;
  public UILabel choice2Label;
  public UILabel choice3Label;
  public GameObject changePitcherObj;
  public UILabel playerNameLabel;
  public UILabel playerArmLabel;
  public UILabel playerControlLabel;
  public UILabel playerStuffLabel;
  public UILabel playerThrowsLabel;
  public UILabel playerInningsLabel;
  public UILabel playerRunsLabel;
  public UITexture PlayerPhotoTexture;

  private System.Action action1;
  private System.Action action2;
  private System.Action action3;

  public void Setup(PlayerData playerDataPitcher, TeamData teamData, string text, string textForEnergyBarChoice,
    System.Action _action1, System.Action _action2, System.Action _action3) {
    if (textLabel != null) {
      textLabel.text = text;
    }
    
    if (playerArmLabel != null) 
    {
    }


    if (playerControlLabel != null) 
    {
    }

    if (playerStuffLabel != null) 
    {
    }

    if (playerThrowsLabel != null) 
    {
      // Shows only the first character of the handedness value's name.
      playerThrowsLabel.text = playerDataPitcher.Handedness.ToString().Substring(0,1);
    }

    if (PlayerPhotoTexture != null) {
      // The photo loads in a coroutine on this dialog, so the texture can fill in after the dialog
      // appears.
      StartCoroutine(ImageLoader.LoadPlayerImage(playerDataPitcher, PlayerPhotoTexture));
    }

    if (choice2Label != null) {
      // Only the second choice gets caller-supplied text; the other choice labels keep their
      // existing text.
      choice2Label.text = textForEnergyBarChoice;
    }

    // Check case where action1 is null and denotes this is coming from the game match page and we should not 
    // show our pitcher special logic
    if (changePitcherObj != null) {
      changePitcherObj.SetActive(_action1 != null);
    }
    
    action1 = _action1;
    action2 = _action2;
    action3 = _action3;
  }

  public void Action1() {
    if (!HUDController.Instance.ProposeClick(gameObject.GetComponent<Collider>())) {
      return;
    }

    if (action1 != null) {
      action1();
    }

    // Restores normal game speed after the choice, whether or not a callback was supplied.
    Time.timeScale = 1.0f;

    if (controller) {
      controller.Dismiss();
    }
  }

  public void Action2() {
    if (!HUDController.Instance.ProposeClick(gameObject.GetComponent<Collider>())) {
      return;
    }

    if (action2 != null) {
      action2();
    }

    Time.timeScale = 1.0f;

    if (controller) {
      controller.Dismiss();
    }
  }

  public void Action3() {
    if (!HUDController.Instance.ProposeClick(gameObject.GetComponent<Collider>())) {
      return;
    }

    if (action3 != null) {
      action3();
    }

    Time.timeScale = 1.0f;

    if (controller) {
      controller.Dismiss();
    }
  }
}
