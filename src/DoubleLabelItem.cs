using UnityEngine;

/// <summary>
/// This class manages the content of an item that displays two labels.
/// </summary>
public class DoubleLabelItem : MonoBehaviour
{
	/// <summary>
	/// The first label.
	/// </summary>
	public UILabel Label1;

	/// <summary>
	/// The second label.
	/// </summary>
	public UILabel Label2;

	/// <summary>
	/// Set the labels.
	/// </summary>
	public void Set(string text1, string text2)
	{
		// Either label may be left unassigned; only the assigned ones get their text.
		if (this.Label1 != null)
		{
			this.Label1.text = text1;
		}
		if (this.Label2 != null)
		{
			this.Label2.text = text2;
		}
	}
}
