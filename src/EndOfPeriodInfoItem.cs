using UnityEngine;

/// <summary>
/// This class manages the content of an end of period info item.
/// </summary>
public class EndOfPeriodInfoItem : MonoBehaviour
{
	/// <summary>
	/// The info label.
	/// </summary>
	public UILabel InfoLabel;

	/// <summary>
	/// Set the end of period information.
	/// </summary>
	public void Set(EndOfPeriodInfo info)
	{
	}
}
