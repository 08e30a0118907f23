/*
 * Sets a stat cell's text and tints it with a fixed color for the sort column; other cells keep
 * their existing color.
 */
using UnityEngine;

public class StatsPlayersRightRowItem : MonoBehaviour
{
	public UILabel ValueLabel;
	private string strTintColor = "0xed1c24";

	public void Set(string text, bool bHighlight)
	{
		if (ValueLabel != null)
		{
			ValueLabel.text = text;
			
			if ( bHighlight )
			{
				Color32 tintColor = UniformData.StringToColor(strTintColor);
				ValueLabel.color = tintColor;
			}
		}
	}
}
