/// <summary>
/// The route of a medium pass. As in EQuickPassType, First names the first route (InOut shares
/// its 0), so a roll of First is the in-cutting route; Wheel is the running back's route.
/// </summary>
public enum EMediumPassType
{
    None = -1,

    First = 0,
    InOut = First,
    Out,
    Wheel,
    Max
}
