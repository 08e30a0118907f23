/*
 * Sets up a generic in-game buy prompt that has a main price, an optional alternative price, and
 * icons marking the currency and the kind of item. Setup writes every label and icon from its
 * arguments and stores three callbacks. Each button runs its callback if one was supplied and then
 * closes the dialog. Setup must therefore be called before the dialog is shown.
 */
using UnityEngine;

public class DialogBuyInGameFlow : UIDialog {
  public UILabel textLabel;
  public UILabel buyChoiceLabel;
  public UILabel priceLabel;
  public UILabel orLabel;
  public UILabel altPriceLabel;
  public GameObject hardCurrencyIcon;
  public GameObject softCurrencyIcon;
  public GameObject altPriceButton;
  public GameObject altPriceHardCurrencyIcon;
  public GameObject altPriceSoftCurrencyIcon;
  public GameObject bonusGameIcon;
  public GameObject energyBarIcon;
  public GameObject iceWrapIcon;

  private System.Action buyChoiceAction;
  private System.Action cancelChoiceAction;
  private System.Action buyAlternateChoiceAction;

  /// <summary>
  /// The bool flags only toggle icons: bHardCurrency picks between the two main currency icons,
  /// bBonusGame drives bonusGameIcon, bEnergyBar drives energyBarIcon, and bAudible drives
  /// iceWrapIcon.
  /// </summary>
  public void Setup(string text, int price, bool bHardCurrency, int altPrice, bool bAltPriceHardCurrency, bool bBonusGame, bool bEnergyBar, bool bAudible,
    System.Action _buyChoiceAction, System.Action _cancelChoiceAction, System.Action _buyAlternateChoiceAction=null) {
    if (textLabel) {
      textLabel.text = text;
    }

    if (buyChoiceLabel) {
      buyChoiceLabel.text = Zenmetor.Localization.Strings.GetString("Buy One Now!");
    }

    if (priceLabel) {
      priceLabel.text = price.ToString();
    }

    // Exactly one of the two currency icons ends up active, so the price never shows both.
    if (hardCurrencyIcon) {
      hardCurrencyIcon.SetActive(bHardCurrency);
    }

    if (softCurrencyIcon) {
      softCurrencyIcon.SetActive(!bHardCurrency);
    }

    // An altPrice of zero or less hides the alternative button and blanks the "- Or -" text. For
    // example, altPrice 50 shows "50" next to the chosen currency icon, while altPrice 0 shows
    // nothing.
    if (altPrice > 0) {
      if (orLabel) {
        orLabel.text = Zenmetor.Localization.Strings.GetString("- Or -");
      }

      if (altPriceButton) {
        altPriceButton.SetActive(true);
      }

      if (altPriceLabel) {
        altPriceLabel.text = altPrice.ToString();
      }
         
      if (altPriceHardCurrencyIcon) {
        altPriceHardCurrencyIcon.SetActive(bAltPriceHardCurrency);
      }

      if (altPriceSoftCurrencyIcon) {
        altPriceSoftCurrencyIcon.SetActive(!bAltPriceHardCurrency);
      }
    }
    else {
      if (orLabel) {
        orLabel.text = string.Empty;
      }

      if (altPriceButton) {
        altPriceButton.SetActive(false);
      }
    }

    if (bonusGameIcon) {
      bonusGameIcon.SetActive(bBonusGame);
    }

    if (energyBarIcon) {
      energyBarIcon.SetActive(bEnergyBar);
    }

    if (iceWrapIcon) {
      iceWrapIcon.SetActive(bAudible);
    }

    buyChoiceAction = _buyChoiceAction;
    cancelChoiceAction = _cancelChoiceAction;
    // Stays null when the caller gives no alternative; the alternative button then only closes the
    // dialog.
    buyAlternateChoiceAction = _buyAlternateChoiceAction;
  }

  public void BuyChoiceAction() {
	if (buyChoiceAction != null) {
    buyChoiceAction();
	}

    Close();
  }

  public void BuyAlternateChoiceAction() {
    if (buyAlternateChoiceAction != null) {
      buyAlternateChoiceAction();
    }

    Close();
  }

  public void CancelChoiceAction() {
	if (cancelChoiceAction != null) {
    cancelChoiceAction();
	}

    Close();
  }
}
