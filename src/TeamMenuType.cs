/// <summary>
/// Which team menu a TeamMenu is; ShellManager keeps the last one set up in currentTeamMenu.
/// </summary>
public enum TeamMenuType
{
    BattersMenu
}
