/*
 * Confirms an upgrade purchase and offers the next level. Set stores the category, reads the owned
 * level and the configured upgrade, shows the name, level and only that category's coach graphic,
 * then shows either buy buttons for the next level or, at max level, an OK button. The buy
 * handlers start a purchase for the stored category. When it finishes, a new dialog for the same
 * category opens and this one closes, and the close hook refreshes the menus.
 */
using UnityEngine;
using System;
using Zenmetor.Localization;

public class DialogUpgradePurchased : UIDialog
{
    public UILabel _title;
    public UILabel _youGot;
    public UILabel _itemInfo;
    public UILabel _buyAgainFullButton;
    public UILabel _buyAgainTwoHalfButtons;
    public UILabel _fullButtonHardCurrencyCost;
    public UILabel _halfButtonHardCurrencyCost;
    public UILabel _halfButtonSoftCurrencyCost;
    public GameObject UpgradeDBCoachGraphic;
    public GameObject UpgradeDefensiveCoordinatorGraphic;
    public GameObject UpgradeDLineCoachGraphic;
    public GameObject UpgradeLBCoachhGraphic;
    public GameObject UpgradeOLineCoachGraphic;
    public GameObject UpgradeQBCoachGraphic;
    public GameObject UpgradeRBCoachGraphic;
    public GameObject UpgradeSpecialTeamsCoachGraphic;
    public GameObject UpgradeOffensiveCoordinatorGraphic;
    public GameObject UpgradeWRCoachGraphic;
    public GameObject BuyNextHardOnlyButton;
    public GameObject BuyNextHardHalfButton;
    public GameObject BuyNextSoftHalfButton;
    public GameObject OKButton;
    public GameObject CancelButton;

    /// <summary>
    /// Set writes this and the buy handlers and OnPurchaseFinished read it, so Set must run before
    /// any buy button is pressed.
    /// </summary>
    public EUpgradeCategory category;

    public void Set(EUpgradeCategory category)
    {
        this.category = category;

        UpgradesOwned upgradesOwned = AppManager.Instance.UserData.UpgradesOwned;
        Upgrades upgrades = AppManager.Instance.Configuration.Upgrades;

        Upgrade up = upgrades.GetByCategory(category);
        int level = upgradesOwned.GetUpgradeLevel(category);

        if ( _title != null ) _title.text = Strings.GetString("UPGRADE PURCHASED!");
        if ( _youGot != null) _youGot.text = Strings.GetString("You Got:");
        if ( _itemInfo != null )
        {
            // Name and level are joined on two lines and the whole text is upper-cased, e.g. level
            // 3 gives a second line reading LEVEL 3.
            string levelText = Strings.GetString("{0} \n Level {1}");
            _itemInfo.text = string.Format(levelText, Strings.GetString(up.Name), level).ToUpper();
        }

        // All graphics are hidden first so that only the one matching the category is shown. A
        // category without a case leaves them all hidden.
        if (UpgradeDBCoachGraphic != null) UpgradeDBCoachGraphic.SetActive(false);
        if (UpgradeDefensiveCoordinatorGraphic != null) UpgradeDefensiveCoordinatorGraphic.SetActive(false);
        if (UpgradeDLineCoachGraphic != null) UpgradeDLineCoachGraphic.SetActive(false);
        if (UpgradeLBCoachhGraphic != null) UpgradeLBCoachhGraphic.SetActive(false);
        if (UpgradeOLineCoachGraphic != null) UpgradeOLineCoachGraphic.SetActive(false);
        if (UpgradeQBCoachGraphic != null) UpgradeQBCoachGraphic.SetActive(false);
        if (UpgradeRBCoachGraphic != null) UpgradeRBCoachGraphic.SetActive(false);
        if (UpgradeSpecialTeamsCoachGraphic != null) UpgradeSpecialTeamsCoachGraphic.SetActive(false);
        if (UpgradeOffensiveCoordinatorGraphic != null) UpgradeOffensiveCoordinatorGraphic.SetActive(false);
        if (UpgradeWRCoachGraphic != null) UpgradeWRCoachGraphic.SetActive(false);

        switch (category)
        {
            case EUpgradeCategory.DBCoach:
                if (UpgradeDBCoachGraphic != null) UpgradeDBCoachGraphic.SetActive(true);
                break;
            case EUpgradeCategory.DefensiveCoordinator:
                if (UpgradeDefensiveCoordinatorGraphic != null) UpgradeDefensiveCoordinatorGraphic.SetActive(true);
                break;
            case EUpgradeCategory.DLCoach:
                if (UpgradeDLineCoachGraphic != null) UpgradeDLineCoachGraphic.SetActive(true);
                break;
            case EUpgradeCategory.LBCoach:
                if (UpgradeLBCoachhGraphic != null) UpgradeLBCoachhGraphic.SetActive(true);
                break;
            case EUpgradeCategory.OffensiveCoordinator:
                if (UpgradeOffensiveCoordinatorGraphic != null) UpgradeOffensiveCoordinatorGraphic.SetActive(true);
                break;
            case EUpgradeCategory.OLCoach:
                if (UpgradeOLineCoachGraphic != null) UpgradeOLineCoachGraphic.SetActive(true);
                break;
            case EUpgradeCategory.QBCoach:
                if (UpgradeQBCoachGraphic != null) UpgradeQBCoachGraphic.SetActive(true);
                break;
            case EUpgradeCategory.RBCoach:
                if (UpgradeRBCoachGraphic != null) UpgradeRBCoachGraphic.SetActive(true);
                break;
            case EUpgradeCategory.SpecialTeamsCoach:
                if (UpgradeSpecialTeamsCoachGraphic != null) UpgradeSpecialTeamsCoachGraphic.SetActive(true);
                break;
            case EUpgradeCategory.WRCoach:
                if (UpgradeWRCoachGraphic != null) UpgradeWRCoachGraphic.SetActive(true);
                break;
        }

        if (CancelButton != null)
            CancelButton.SetActive(true);
        // While the owned level is below the configured max, the offer targets level + 1; e.g.
        // owning 3 of max 5 quotes the cost of level 4. At max level, the buy buttons give way to
        // OK.
        int maxLevel = AppManager.Instance.Configuration.UpgradeCosts.GetMaxLevel();
        if ( level < maxLevel)
        {
            int nextLevel = level + 1;
            UpgradeCost cost = AppManager.Instance.Configuration.UpgradeCosts.GetByLevel(nextLevel);

            // A soft price above zero splits the offer into a hard half button and a soft half
            // button; otherwise only the full hard button is used. Labels of the unused layout are
            // blanked.
            if (cost.SoftCurrencyPrice > 0)
            {
                if (BuyNextHardOnlyButton != null) BuyNextHardOnlyButton.SetActive(false);
                if (BuyNextHardHalfButton != null) BuyNextHardHalfButton.SetActive(true);
                if (BuyNextSoftHalfButton != null) BuyNextSoftHalfButton.SetActive(true);

                if (_buyAgainTwoHalfButtons != null) _buyAgainTwoHalfButtons.text = String.Format(Strings.GetString("Buy Level {0} Now!"), nextLevel);
                // The hard price is read per user through GetHardCurrencyPriceForUser, while the
                // soft price is the plain configured value.
                if(_halfButtonHardCurrencyCost != null) _halfButtonHardCurrencyCost.text = cost.GetHardCurrencyPriceForUser().ToString();
                if(_halfButtonSoftCurrencyCost != null) _halfButtonSoftCurrencyCost.text = cost.SoftCurrencyPrice.ToString();

                if (_buyAgainFullButton != null) _buyAgainFullButton.text = String.Empty;
                if (_fullButtonHardCurrencyCost != null) _fullButtonHardCurrencyCost.text = String.Empty;
            }
            else
            {
                if (BuyNextHardOnlyButton != null) BuyNextHardOnlyButton.SetActive(true);
                if (BuyNextHardHalfButton != null) BuyNextHardHalfButton.SetActive(false);
                if (BuyNextSoftHalfButton != null) BuyNextSoftHalfButton.SetActive(false);

                if (_buyAgainFullButton != null) _buyAgainFullButton.text = String.Format(Strings.GetString("Buy Level {0} Now!"), nextLevel);
                if (_fullButtonHardCurrencyCost != null) _fullButtonHardCurrencyCost.text = cost.GetHardCurrencyPriceForUser().ToString();

                if (_buyAgainTwoHalfButtons != null) _buyAgainTwoHalfButtons.text = String.Empty;
                if (_halfButtonHardCurrencyCost != null) _halfButtonHardCurrencyCost.text = String.Empty;
                if (_halfButtonSoftCurrencyCost != null) _halfButtonSoftCurrencyCost.text = String.Empty;
            }

            // OK is hidden while a next level is offered, leaving Cancel, shown above, as the way
            // out.
            if (OKButton != null)
                OKButton.SetActive(false);
        }
        else
        {
            if (BuyNextHardOnlyButton != null) BuyNextHardOnlyButton.SetActive(false);
            if (BuyNextHardHalfButton != null) BuyNextHardHalfButton.SetActive(false);
            if (BuyNextSoftHalfButton != null) BuyNextSoftHalfButton.SetActive(false);
            if (OKButton != null)
                OKButton.SetActive(true);

            if (_buyAgainFullButton != null) _buyAgainFullButton.text = String.Empty;
            if (_buyAgainTwoHalfButtons != null) _buyAgainTwoHalfButtons.text = String.Empty;
            if (_halfButtonHardCurrencyCost != null) _halfButtonHardCurrencyCost.text = String.Empty;
            if (_halfButtonSoftCurrencyCost != null) _halfButtonSoftCurrencyCost.text = String.Empty;
        }
       
        
        // Assigns OnCloseDialog as the close hook, which refreshes the menus after the purchase.
        OnClose = OnCloseDialog;
    }

    private void OnCloseDialog()
    {
        ShellManager.Instance.RefreshMenusAfterUpgradePurchased();
    }

    public void OKAction()
    {
        AppManager.Instance.GameSoundManager.PlayUISlide();
        Close();
    }

    public void BuyAgainHardAction()
    {
        // Buying again uses the stored category and passes OnPurchaseFinished as the completion
        // callback.
        GameActions.StoreActions.PurchaseUpgrade(this.category, ECurrencyType.HARD, OnPurchaseFinished);
    }

    public void BuyAgainSoftAction()
    {
        GameActions.StoreActions.PurchaseUpgrade(this.category, ECurrencyType.SOFT, OnPurchaseFinished);
    }
    public void OnPurchaseFinished()
    {
        // Opens a fresh dialog for the same category, which rereads the new level, then closes
        // this one.
        ShellManager.Instance.ShowUpgradePurchasedDialog(category);
        Close();
    }
}
