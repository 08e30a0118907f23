/*
 * Shows a purchase dialog offering three packs of one consumable, together with how many the user
 * already owns. Setup looks up the packs for the category and assigns them to three slots by
 * quantity. It then fills the labels and stores a close callback. Each button sends its pack to
 * the store. A successful purchase closes the dialog through the same path as cancelling.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogBuyEnergyBar : UIDialog {
  public UILabel titleLabel;
  public UILabel energyBarCountLabel;
  public UILabel choice1Label;
  public UILabel cost1Label;
  public UILabel choice2Label;
  public UILabel cost2Label;
  public UILabel choice3Label;
  public UILabel cost3Label;
  /// <summary>
  /// Slots filled by Setup from packs of quantity 1, 3 and 10; the buttons buy from these slots, so
  /// Setup must run before any button is pressed.
  /// </summary>
  private ConsumablePack pack1, pack2, pack3;
  private System.Action closeAction;

  public void Setup(string consumable, System.Action _closeAction) {
    // All three quantities must be among these packs, because each slot's Name and price are read
    // below without a null check.
    List<ConsumablePack> consumablePacks = ConsumablePacks.GetConsumablePacksForAGivenCategory(consumable);

    if (titleLabel) {
      // The uppercased name is formatted into "PURCHASE {0}" first, and the whole result is the
      // localization key.
      titleLabel.text = Zenmetor.Localization.Strings.GetString(string.Format("PURCHASE {0}", consumable.ToUpper()));
    }

    UpdateTotalCountLabel(consumable);

    foreach (ConsumablePack cp in consumablePacks) {
      var qc = cp.Quantity;
      // Packs with any other quantity are ignored; if two packs share a quantity, the later one in
      // the list takes the slot.
      switch (qc) {
        case 1: pack1 = cp; break;
        case 3: pack2 = cp; break;
        case 10: pack3 = cp; break;
      }
    }

    if (choice1Label) {
      choice1Label.text = Zenmetor.Localization.Strings.GetString(pack1.Name);
    }

    if (cost1Label) {
      cost1Label.text = pack1.GetPriceForUser().ToString();
    }

    if (choice2Label) {
      choice2Label.text = Zenmetor.Localization.Strings.GetString(pack2.Name);
    }

    if (cost2Label) {
      cost2Label.text = pack2.GetPriceForUser().ToString();
    }

    if (choice3Label) {
      choice3Label.text = Zenmetor.Localization.Strings.GetString(pack3.Name);
    }

    if (cost3Label) {
      cost3Label.text = pack3.GetPriceForUser().ToString();
    }

    closeAction = _closeAction;
  }

  /// <summary>
  /// Builds the owned-count line: the localized "You have {0}" with the count filled in, then a
  /// space and the localized consumable name.
  /// </summary>
  private void UpdateTotalCountLabel(string consumable)
  {
    int count = AppManager.Instance.UserData.ConsumablesOwned.HowManyOwned(consumable);
    
    string pluralConsumable = consumable;
    // Any count other than one takes the plural: 0 or 2 use consumable + "s", and 1 uses the name
    // unchanged. The result is then used as the localization key.
    if (count != 1)
    {
      pluralConsumable = consumable + "s";
    }

    pluralConsumable = Zenmetor.Localization.Strings.GetString(pluralConsumable);
    
    if (energyBarCountLabel)
    {
      energyBarCountLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("You have {0}"), count.ToString()) + " " + pluralConsumable;
    }
  }

  public void Button1Action() {
    GameActions.StoreActions.PurchaseConsumable(pack1, OnPurchaseComplete);
  }

  public void Button2Action() {
    GameActions.StoreActions.PurchaseConsumable(pack2, OnPurchaseComplete);
  }

  public void Button3Action() {
    GameActions.StoreActions.PurchaseConsumable(pack3, OnPurchaseComplete);
  }

  /// <summary>
  /// A failed purchase leaves the dialog open so the user can pick again.
  /// </summary>
  private void OnPurchaseComplete(bool success)
  {
    if (success) {
      CancelChoiceAction();
    }
  }

  /// <summary>
  /// Runs the caller's close callback before dismissing, so the caller reacts while the dialog is
  /// still up.
  /// </summary>
  public void CancelChoiceAction() {
	  if (closeAction != null) {
      closeAction();
	  }

    if (controller) {
      controller.Dismiss();
    }
  }
}
