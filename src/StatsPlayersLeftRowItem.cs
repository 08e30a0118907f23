/*
 * Puts a row's text into its label, if one is assigned.
 */
using UnityEngine;

public class StatsPlayersLeftRowItem : MonoBehaviour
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
