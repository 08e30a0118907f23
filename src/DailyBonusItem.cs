/*
 * Fills one day's tile in a daily bonus row from a day number, a quantity, a reward type and two
 * flags for today and tomorrow. Each icon is toggled by comparing the reward type with its own
 * type, so at most one icon shows, and the block that owns the matching icon also picks the reward
 * text. Currency rewards put the quantity into that text, while the other types show it in a
 * separate quantity circle. Every reference is null-checked, so any of them may be left
 * unassigned.
 */
using UnityEngine;

public class DailyBonusItem : MonoBehaviour
{
    public UILabel DayHeaderLabel;

    public GameObject ItemConsumableBG;
    public GameObject ItemBonusGameIcon;
    public GameObject ItemEnergyBarIcon;
    public GameObject ItemIceWrapIcon;
    public GameObject ItemSoftCurrencyIcon;
    public GameObject ItemHardCurrencyIcon;
    public GameObject ItemNumberOneDraftPickIcon;
    public GameObject ItemFirstRoundDraftPickIcon;
    public GameObject ItemSecondRoundDraftPickIcon;
    public GameObject ItemLateRoundDraftPickIcon;
    public GameObject ItemQuantityCircle;

    public UILabel ItemQuantityLabel;
    public UILabel RewardAmountLabel;

    public GameObject TodayIndicator;
    public UILabel TodayLabel;

    public DailyBonusItem() { }

    /// <summary>
    /// A reward type that no block matches leaves every icon hidden and the reward text empty.
    /// Example: day 3, quantity 2 and BonusGame give the header "Day 3", the consumable background
    /// and bonus game icon shown, the quantity circle showing "2" and the localized "Bonus Game"
    /// text.
    /// </summary>
    public void Set(int iDay, int iQuantity, RewardType rewardType, bool bToday, bool bTomorrow)
    {
        // Stays empty unless the icon for the given type is assigned, because each text is chosen
        // inside that icon's null check.
        string strRewardAmountText = string.Empty;

        if (DayHeaderLabel != null)
        {
            DayHeaderLabel.text = string.Format("Day {0}", iDay);
        }

        if (ItemConsumableBG != null)
        {
            // The background shows only behind the three consumable types: BonusGame, EnergyBar
            // and Audible.
            ItemConsumableBG.SetActive(rewardType == RewardType.BonusGame || rewardType == RewardType.EnergyBar || rewardType == RewardType.Audible);
        }

        if (ItemBonusGameIcon != null)
        {
            ItemBonusGameIcon.SetActive(rewardType == RewardType.BonusGame);

            if (rewardType == RewardType.BonusGame)
            {
                strRewardAmountText = Zenmetor.Localization.Strings.GetString("Bonus Game");
            }
        }

        if (ItemEnergyBarIcon != null)
        {
            ItemEnergyBarIcon.SetActive(rewardType == RewardType.EnergyBar);

            if (rewardType == RewardType.EnergyBar)
            {
                strRewardAmountText = Zenmetor.Localization.Strings.GetString("Energy Bar");
            }
        }

        if (ItemIceWrapIcon != null)
        {
            // Audible rewards use the ItemIceWrapIcon object as their icon.
            ItemIceWrapIcon.SetActive(rewardType == RewardType.Audible);

            if (rewardType == RewardType.Audible)
            {
                strRewardAmountText = Zenmetor.Localization.Strings.GetString("Audible");
            }
        }

        if (ItemSoftCurrencyIcon != null)
        {
            ItemSoftCurrencyIcon.SetActive(rewardType == RewardType.SoftCurrency);

            if (rewardType == RewardType.SoftCurrency)
            {
                // The quantity is inserted into the localized format, so 500 SoftCurrency reads
                // "500 Cash" when that format is left untranslated.
                strRewardAmountText = string.Format(Zenmetor.Localization.Strings.GetString("{0} Cash"), iQuantity);
            }
        }

        if (ItemHardCurrencyIcon != null)
        {
            ItemHardCurrencyIcon.SetActive(rewardType == RewardType.HardCurrency);

            if (rewardType == RewardType.HardCurrency)
            {
                strRewardAmountText = string.Format(Zenmetor.Localization.Strings.GetString("{0} Gold"), iQuantity);
            }
        }

        if (ItemNumberOneDraftPickIcon != null)
        {
            ItemNumberOneDraftPickIcon.SetActive(rewardType == RewardType.Number1DraftPick);

            if (rewardType == RewardType.Number1DraftPick)
            {
                strRewardAmountText = Zenmetor.Localization.Strings.GetString("Number One Draft Pick");
            }
        }

        if (ItemFirstRoundDraftPickIcon != null)
        {
            ItemFirstRoundDraftPickIcon.SetActive(rewardType == RewardType.FirstRoundDraftPick);

            if (rewardType == RewardType.FirstRoundDraftPick)
            {
                strRewardAmountText = Zenmetor.Localization.Strings.GetString("First Round Draft Pick");
            }
        }

        if (ItemSecondRoundDraftPickIcon != null)
        {
            ItemSecondRoundDraftPickIcon.SetActive(rewardType == RewardType.SecondRoundDraftPick);

            if (rewardType == RewardType.SecondRoundDraftPick)
            {
                strRewardAmountText = Zenmetor.Localization.Strings.GetString("Second Round Draft Pick");
            }
        }

        if (ItemLateRoundDraftPickIcon != null)
        {
            ItemLateRoundDraftPickIcon.SetActive(rewardType == RewardType.LateRoundDraftPick);

            if (rewardType == RewardType.LateRoundDraftPick)
            {
                strRewardAmountText = Zenmetor.Localization.Strings.GetString("Late Round Draft Pick");
            }
        }

        if (ItemQuantityCircle != null)
        {
            // Currency rewards already show their amount in the reward text, so the circle is
            // hidden for them and shown for every other type.
            ItemQuantityCircle.SetActive(rewardType != RewardType.HardCurrency && rewardType != RewardType.SoftCurrency);
        }

        if (ItemQuantityLabel != null)
        {
            if (rewardType == RewardType.SoftCurrency || rewardType == RewardType.HardCurrency)
            {
                // Cleared rather than left untouched, so a count written by an earlier Set does
                // not remain.
                ItemQuantityLabel.text = string.Empty;
            }
            else
            {
                ItemQuantityLabel.text = iQuantity.ToString();
            }
        }

        if (RewardAmountLabel != null)
        {
            RewardAmountLabel.text = strRewardAmountText;
        }

        if (TodayIndicator != null)
        {
            // The indicator shows for either flag; the label below tells which.
            TodayIndicator.SetActive(bToday || bTomorrow);
        }

        if (TodayLabel != null)
        {
            // Today wins when both flags are true.
            if (bToday)
            {
                TodayLabel.text = Zenmetor.Localization.Strings.GetString("Today");
            }
            else if (bTomorrow)
            {
                TodayLabel.text = Zenmetor.Localization.Strings.GetString("Tomorrow");
            }
            else
            {
                TodayLabel.text = string.Empty;
            }
        }
    }
}
