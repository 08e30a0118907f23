/*
 * Shows either a positive or a negative panel with the given title and description, plus one
 * button whose label and callback the caller supplies. Pressing the button runs the callback,
 * plays the slide sound and closes the dialog.
 */
using UnityEngine;
using System;

public class DialogRematchConfirmation : UIDialog
{
	// positive
	public GameObject positiveObject;
	public UILabel positiveTitle;
	public UILabel positiveDescription;

	// negative
	public GameObject negativeObject;
	public UILabel negativeTitle;
	public UILabel negativeDescription;

	public UILabel buttonLabel;
	private Action buttonAction;

	public void Setup(bool result, string title, string description, string buttonText, Action _buttonAction)
	{
		// The opposite panel is hidden before the chosen one is filled and shown, so only one
		// panel stays active.
		if (result)
		{
			if (negativeObject != null)
			{
				negativeObject.SetActive(false);
			}

			if (positiveTitle != null)
			{
				positiveTitle.text = title;
			}

			if (positiveDescription != null)
			{
				positiveDescription.text = description;
			}

			if (positiveObject != null)
			{
				positiveObject.SetActive(true);
			}
		}
		else
		{
			if (positiveObject != null)
			{
				positiveObject.SetActive(false);
			}

			if (negativeTitle != null)
			{
				negativeTitle.text = title;
			}

			if (negativeDescription != null)
			{
				negativeDescription.text = description;
			}

			if (negativeObject != null)
			{
				negativeObject.SetActive(true);
			}
		}

		if (buttonLabel != null)
		{
			buttonLabel.text = buttonText;
		}
		// The callback and button text are stored whichever panel is chosen. With a null callback,
		// the button still closes the dialog.
		buttonAction = _buttonAction;
	}

	public void ButtonAction()
	{
		if (buttonAction != null)
		{
			buttonAction();
		}

		AppManager.Instance.GameSoundManager.PlayUISlide();
		Close();
	}
}
