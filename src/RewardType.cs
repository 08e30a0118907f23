/// <summary>
/// The kinds of reward the game hands out (payoff tables, login streaks, leaderboards). Nothing is
/// 0, so an unset value means no reward.
/// </summary>
public enum RewardType
{
    Nothing,
    SoftCurrency,
    HardCurrency,
    Number1DraftPick,
    FirstRoundDraftPick,
    SecondRoundDraftPick,
    LateRoundDraftPick,
    EnergyBar,
    BonusGame,
    Audible,
    FranchisePlayerCoin,
    MoneyTreeEndorsement,
    MoneyTreeStadium
}
