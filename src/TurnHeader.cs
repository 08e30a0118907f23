using UnityEngine;

/// <summary>
/// Section header row of the games and tournaments lists: a single title label.
/// </summary>
public class TurnHeader : MonoBehaviour
{
    public UILabel Title;

    public void Set(string title)
    {
        ScreenUtil.SafeSetText(Title, title);
    }
}
