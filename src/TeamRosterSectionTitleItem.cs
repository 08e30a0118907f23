using UnityEngine;

/// <summary>
/// Section title row of a roster list ("Skill Positions", "Inactives", ...).
/// </summary>
public class TeamRosterSectionTitleItem : MonoBehaviour
{
    public UILabel titleLabel;

    public void Set(string title)
    {
        ScreenUtil.SafeSetText(titleLabel, title);
    }
}
