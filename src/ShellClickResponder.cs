/// <summary>
/// The kinds of shell buttons that ShellManager.ProposeClick knows by their kind rather than by a
/// priority.
/// </summary>
public static class ShellClickResponder
{
    public enum ClickType
    {
        /// <summary>
        /// A dialog's close (X) button; it claims the click guard with high priority, so it is
        /// refused only right after another high priority click.
        /// </summary>
        XBtn
    }
}
