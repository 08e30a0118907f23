/*
 * Puts text into the header label, if one is assigned.
 */
using UnityEngine;

public class StatsPlayersLeftRowHeaderItem : MonoBehaviour
{
	public UILabel TextLabel;

	public void Set(string text)
	{
		if (TextLabel != null)
		{
			TextLabel.text = text;
		}
	}
}
