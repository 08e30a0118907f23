/*
 * Fills a header row's title and four column labels; any label left unassigned is skipped, so a
 * prefab may carry fewer columns.
 */
using UnityEngine;

public class StatsRowHeader : MonoBehaviour
{
	public UILabel TextLabel;
	public UILabel Col1Label;
	public UILabel Col2Label;
	public UILabel Col3Label;
	public UILabel Col4Label;

	public void Set(string text, string col1, string col2, string col3, string col4)
	{
		if (TextLabel != null)
		{
			TextLabel.text = text;
		}
		if (Col1Label != null)
		{
			Col1Label.text = col1;
		}
		if (Col2Label != null)
		{
			Col2Label.text = col2;
		}
		if (Col3Label != null)
		{
			Col3Label.text = col3;
		}
		if (Col4Label != null)
		{
			Col4Label.text = col4;
		}
	}
}
