/// <summary>
/// How strongly a click claims ShellManager's click guard. Within the guard's delay after an
/// accepted click, only a click of higher priority than that one gets through. A caller that names
/// no priority proposes Low; most buttons propose 1, Normal.
/// </summary>
public enum EClickPriority
{
    Low = 0,
    Normal = 1,
    High = 2
}
