/*
 * Shows one row for a franchise player, either one already on the user's franchise roster or one
 * offered for hire. Both Set overloads store the configured player, decide coinsMode, fill the
 * shared player item and show the price in coins or in gold. BuyPressed then uses the player and
 * mode from the latest Set call to choose the coin purchase or the currency purchase. The roster
 * overload also shows games left and a highlight, which the offer overload hides.
 */
using UnityEngine;
using Zenmetor.Localization;
public class FranchisePlayerItem : MonoBehaviour
{
	public PlayerItem FreeAgentItem;
    public UILabel GamesLeftLabel;
    public GameObject HighlightRoot;
    public UILabel AddGamesLabel;

    public UILabel CostLabel;

    public GameObject CoinsRoot;
    public GameObject GoldRoot;

    private FranchisePlayer outsidePlayer;
    public UnityEngine.Transform HelpItemLocation;
    /// <summary>
    /// This flag is recomputed on every Set from whether the user can currently afford the coin price.
    /// </summary>
    bool coinsMode = false;

    /// <summary>
    /// Looks up the roster entry's ID in the configured franchise players, so the price and game
    /// count come from configuration rather than from the roster entry.
    /// </summary>
    public void Set(FranchiseRosterPlayer rosterPlayer)
    {
        outsidePlayer = AppManager.Instance.Configuration.FranchisePlayers.GetByID(rosterPlayer.ID);

        ConsumablesOwned consumableData = AppManager.Instance.UserData.ConsumablesOwned;

        int priceCoins = outsidePlayer.PriceCoins;
        // Coins are chosen whenever the owned coins cover the price. With a price of 2, owning 2
        // gives coins mode and owning 1 gives gold.
        coinsMode = priceCoins <= consumableData.HowManyOwned("Franchise Player Coin");

        if (FreeAgentItem != null)
        {
            FreeAgentItem.Set(rosterPlayer.ID, EPlayerPosition.None);
        }
        if (GamesLeftLabel != null)
        {
            GamesLeftLabel.gameObject.SetActive(true);
            GamesLeftLabel.text = string.Format(Strings.GetString("Games Left: {0}"), rosterPlayer.GamesLeft);
        }
        if (HighlightRoot != null)
        {
            // The highlight shows when one game or fewer is left, such as 1 or 0, and stays off at
            // 2 or more.
            if (rosterPlayer.GamesLeft > 1)
            {
                HighlightRoot.SetActive(false);
            }
            else
            {
                HighlightRoot.SetActive(true);
            }
        }
        if (AddGamesLabel != null)
        {
            // For a roster player the label shows the games to be added, as "+{0} GAMES", while
            // the offer overload uses "{0} GAMES".
            AddGamesLabel.text = string.Format(Strings.GetString("+{0} GAMES"), outsidePlayer.Games);
        }

        if (coinsMode)
        {
            if (CostLabel != null)
            {
                CostLabel.text = outsidePlayer.PriceCoins.ToString();
            }
            if (CoinsRoot != null)
            {
                CoinsRoot.SetActive(true);
            }
            if (GoldRoot != null)
            {
                GoldRoot.SetActive(false);
            }
        }
        else
        {
            if (CostLabel != null)
            {
                // In gold mode the label shows the hard currency price instead of the coin price,
                // and the gold root replaces the coin root.
                CostLabel.text = outsidePlayer.PriceHC.ToString();
            }
            if (CoinsRoot != null)
            {
                CoinsRoot.SetActive(false);
            }
            if (GoldRoot != null)
            {
                GoldRoot.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Handles players offered for hire. It hides the games-left label and the highlight, since
    /// such a player has no roster entry.
    /// </summary>
    public void Set(FranchisePlayer outsidePlayer)
    {
        this.outsidePlayer = outsidePlayer;

        ConsumablesOwned consumableData = AppManager.Instance.UserData.ConsumablesOwned;

        int priceCoins = outsidePlayer.PriceCoins;
        coinsMode = priceCoins <= consumableData.HowManyOwned("Franchise Player Coin");

        if (FreeAgentItem != null)
        {
            FreeAgentItem.Set(outsidePlayer.ID, EPlayerPosition.None);
        }
        if (GamesLeftLabel != null)
        {
            GamesLeftLabel.gameObject.SetActive(false);
        }
        if (HighlightRoot != null)
        {
            HighlightRoot.SetActive(false);
        }

		if(CostLabel != null)
		{
			CostLabel.text = outsidePlayer.PriceCoins.ToString();
		}
		if(AddGamesLabel != null)
		{
			AddGamesLabel.text = string.Format(Strings.GetString("{0} GAMES"), outsidePlayer.Games);
		}
        if (coinsMode)
        {
            if (CostLabel != null)
            {
                CostLabel.text = outsidePlayer.PriceCoins.ToString();
            }
            if (CoinsRoot != null)
            {
                CoinsRoot.SetActive(true);
            }
            if (GoldRoot != null)
            {
                GoldRoot.SetActive(false);
            }
        }
        else
        {
            if (CostLabel != null)
            {
                CostLabel.text = outsidePlayer.PriceHC.ToString();
            }
            if (CoinsRoot != null)
            {
                CoinsRoot.SetActive(false);
            }
            if (GoldRoot != null)
            {
                GoldRoot.SetActive(true);
            }
        }
    }

    private void BuyPressed()
    {
        if (coinsMode)
        {
            ShellManager.Instance.PurchaseFranchisePlayerForCoins(outsidePlayer);
        }
        else
        {
            ShellManager.Instance.PurchaseFranchisePlayerForCurrency(outsidePlayer);
        }
    }
}
