/// <summary>
/// Kinds of in-game help, where None (0) means no help.
/// </summary>
public enum HelpType
{
  None,
  DraftPick,
  FranchisePlayer,
  BonusGame,
  MatchMe,
  ChangeName,
  CollectAchievement,
  QuickBonusGame,
  PlayoffGame
};
