/// <summary>
/// The defensive call, in the order StrategyManager rolls them: from the run stopping calls to the
/// deep pass ones.
/// </summary>
public enum EDefensivePlayType
{
    GoalLine,
    StopRun,
    Balanced,
    StopQuickPass,
    StopMediumPass,
    StopMediumPassBlitz,
    StopDeepPass,
    StopDeepPassBlitz,
    Prevent
}
