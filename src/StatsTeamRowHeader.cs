using UnityEngine;

/// <summary>
/// Must be attached to a StatsPlayerRowHeaderBase visual item and will update all labels with the data supplied.
/// </summary>
public class StatsTeamRowHeader : MonoBehaviour
{
    public UILabel TextLabel;
    public UILabel Col1Label;
    public UILabel Col2Label;

    /// <summary>
    /// Any label left unassigned is skipped, so a header may show fewer than three columns.
    /// </summary>
    public void Set( string text, string col1, string col2 )
    {
        if( TextLabel != null )
        {
            TextLabel.text = text;
        }
        if( Col1Label != null )
        {
            Col1Label.text = col1;
        }
        if( Col2Label != null )
        {
            Col2Label.text = col2;
        }
    }
}
