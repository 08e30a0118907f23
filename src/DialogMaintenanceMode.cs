using UnityEngine;

/// <summary>
/// Dialog to handle render the desired text and restart the app on retry.
/// </summary>
public class DialogMaintenanceMode : MonoBehaviour 
{
	#region Public Members
    public UILabel DescriptionLabel;
	#endregion
	
	#region Public Methods

	/// <summary>
	/// Sets the description text of the dialog.
	/// </summary>
	/// <param name='descriptionText'>
	/// The text to show in the description label.
	/// </param>
	public void Set (string descriptionText)
	{
		if (DescriptionLabel != null)
			DescriptionLabel.text = descriptionText;
	}
	
	/// <summary>
	/// Retry restarts the whole app through AppManager rather than repeating a single request. This
	/// dialog does no closing of its own.
	/// </summary>
	public void TryAgainAction ()
	{
		AppManager.Instance.Reboot ();
	}

	#endregion
	
}
