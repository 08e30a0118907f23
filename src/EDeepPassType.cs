/// <summary>
/// The route of a deep pass; First shares PostCorner's 0, as in EQuickPassType.
/// </summary>
public enum EDeepPassType
{
    First = 0,
    PostCorner = First,
    Corner,
    Max
}
