/*
 * Describes one purchasable draft pick read from XML: its identity, display text, price, trade
 * settings and one or more Chances sets. GetChancesByType picks the chance set to use.
 * GetPriceForUser swaps in the hard-currency sale price during a current draft-pick item sale, and
 * IsCurrentlyOnSale reports whether that swap happened. Exact ID strings drive IsPremium, IsLowEnd
 * and the position lookup.
 */
using System;
using System.Xml.Serialization;

[Serializable, XmlType("DraftPick")]
public class DraftPick : Serializable<DraftPick>
{
    [XmlElement("Chances")]
    public Chances[] Chances;

    /// <summary>
    /// A single entry is returned whatever type is asked for. Otherwise the first entry whose Type
    /// equals type is returned, or null if none match. For example, with entries Standard and
    /// Spender, asking for Spender returns the second.
    /// </summary>
    public Chances GetChancesByType(string type)
    {
        if (this.Chances.Length == 1)
        {
            return this.Chances[0];
        }

        foreach (Chances chances in this.Chances)
        {
            if (chances.Type.Equals(type))
            {
                return chances;
            }
        }
        return null;
    }

    #region ChanceType

    /// <summary>
    /// These are type names that can be passed to GetChancesByType, where matching is exact.
    /// </summary>
    public const string kStandardChanceType = "Standard";
    public const string kSpenderChanceType = "Spender";

    #endregion

    #region Attributes

    #region ID (string)

    [XmlAttribute("ID")]
    public string ID { get; set; }

    #endregion

    #region Active (bool)

    [XmlAttribute("Active")]
    public bool Active { get; set; }

    #endregion


    #region SortIndex (int)

    [XmlAttribute("SortIndex")]
    public int SortIndex { get; set; }

    #endregion

    #region Name(string)

    [XmlAttribute("Name")]
    public string Name { get; set; }

    #endregion

    #region Abbreviation (string)

    [XmlAttribute("Abbreviation")]
    public string Abbreviation { get; set; }

    #endregion

    #region Description (string)

    [XmlAttribute("Description")]
    public string Description { get; set; }

    #endregion

    #region Icon(string)

    [XmlAttribute("Icon")]
    public string Icon { get; set; }

    #endregion

    #region PriceCurrency (int)

    [XmlAttribute("PriceCurrency")]
    public int PriceCurrency { get; set; }

    #endregion

    #region PriceCurrencyType  (ECurrencyType)

    [XmlAttribute("PriceCurrencyType")]
    public ECurrencyType PriceCurrencyType { get; set; }

    #endregion

    #region SalePriceHardCurrency (int)

    /// <summary>
    /// Read only when PriceCurrencyType is HARD; a value of 0 means no sale price applies.
    /// </summary>
    [XmlAttribute("SalePriceHardCurrency")]
    public int SalePriceHardCurrency { get; set; }

    #endregion

    #region TradeForPickAllowed (bool)

    [XmlAttribute("TradeForPickAllowed")]
    public bool TradeForPickAllowed { get; set; }

    #endregion

    #region TradeForPickEquivalentPlayerStarValue (float)

    [XmlAttribute("TradeForPickEquivalentPlayerStarValue")]
    public float TradeForPickEquivalentPlayerStarValue { get; set; }

    #endregion

    #endregion

    public bool EligibleToDisplay
    {
        get
        {
            return Active; } }

    public bool IsPremium
    {
        get
        {
            // Putting the literal first means a null ID yields false instead of throwing.
            if("NumberOneDraftPick".Equals(ID) || "FirstRoundDraftPick".Equals(ID))
            {
                return true;
            }

            return false;
        }
    }

    public bool IsLowEnd
    {
        get
        {
            if ("SecondRoundDraftPick".Equals(ID) || "LateRoundDraftPick".Equals(ID))
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Starts from PriceCurrency. SalePriceHardCurrency is used only if a sale is active now, that
    /// sale covers draft picks, the currency is HARD, and the sale price is non-zero and differs
    /// from the list price. Example: 100 list and 80 sale during a draft-pick sale gives 80; a sale
    /// price of 0 gives 100.
    /// </summary>
    public int GetPriceForUser()
    {
        int price = PriceCurrency;

        var activeItemSale = AppManager.Instance.Configuration.ItemSales.GetActiveForRightNow();
        if (activeItemSale != null && activeItemSale.DraftPick && (PriceCurrencyType == ECurrencyType.HARD) &&
            SalePriceHardCurrency != 0 && SalePriceHardCurrency != PriceCurrency)
        {
            price = SalePriceHardCurrency;
        }

        return price;
    }

    /// <summary>
    /// Returns true only when GetPriceForUser returned something other than PriceCurrency during an
    /// active draft-pick sale.
    /// </summary>
    public bool IsCurrentlyOnSale()
    {
        var activeItemSale = AppManager.Instance.Configuration.ItemSales.GetActiveForRightNow();
        if (activeItemSale != null && activeItemSale.DraftPick && GetPriceForUser() != PriceCurrency)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Maps a position-specific pick ID to its EPlayerPosition. The four round-based IDs, and any
    /// other or null ID, fall through to EPlayerPosition.None.
    /// </summary>
    public EPlayerPosition GetLegalPlayerPositionsForDraftPickType()
    {
        EPlayerPosition result = EPlayerPosition.None;
        switch (ID)
        {
            case "NumberOneDraftPick":
            case "FirstRoundDraftPick":
            case "SecondRoundDraftPick":
            case "LateRoundDraftPick":
                break;
            case "QBDraftPick":
                result = EPlayerPosition.QB;
                break;
            case "RBDraftPick":
                result = EPlayerPosition.RB;
                break;
            case "WRDraftPick":
                result = EPlayerPosition.WR;
                break;
            case "TEDraftPick":
                result = EPlayerPosition.TE;
                break;
            case "OLDraftPick":
                result = EPlayerPosition.OL;
                break;
            case "DLDraftPick":
                result = EPlayerPosition.DL;
                break;
            case "LBDraftPick":
                result = EPlayerPosition.LB;
                break;
            case "DBDraftPick":
                result = EPlayerPosition.DB;
                break;
            case "KDraftPick":
                result = EPlayerPosition.K;
                break;
            case "PDraftPick":
                result = EPlayerPosition.P;
                break;
        }

        return result;
    }
}
