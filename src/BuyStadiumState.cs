using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// The stadium row's view while the user owns no stadium: the pack's price (the store's, or the
/// configured price text while the store has no such product), the gold it gives on purchase and
/// the gold per day at its first level. Its buttons reach the stadium row's buy and info handlers.
/// </summary>
public class BuyStadiumState : MonoBehaviour
{
    public UILabel PriceLabel;
    public UILabel BonusAmountLabel;
    public UILabel GoldPerDayLabel;

    public void Init(SpecialtyPack stadiumPack, string stadiumID)
    {
        if (stadiumPack != null)
        {
            Zenmetor.IAP.IIAPProduct product = IAPManager.GetProduct(stadiumPack.AppleIAPProductID);
            string price = product == null ? stadiumPack.Cost : product.priceAsString;
            ScreenUtil.SafeSetText(PriceLabel, string.Format(Strings.GetString("ONLY {0}"), price));
        }
        MoneyTreeStadium stadium = AppManager.Instance.Configuration.MoneyTree.MoneyTreeStadiums.GetMoneyTreeStadiumByID(stadiumID);
        if (stadium != null)
        {
            ScreenUtil.SafeSetText(BonusAmountLabel, stadium.GoldOnPurchase.ToString());
            MoneyTreeStadiumLevel firstLevel = stadium.GetStadiumLevel(1);
            if (firstLevel != null)
            {
                ScreenUtil.SafeSetText(GoldPerDayLabel, firstLevel.GoldPerDay.ToString());
            }
        }
    }
}
