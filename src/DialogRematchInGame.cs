/*
 * A two-choice prompt. Setup writes the text and both choice labels and stores one callback for
 * each choice.
 */
using UnityEngine;
using System;

public class DialogRematchInGame : UIDialog
{
	public UILabel textLabel;
	public UILabel choice1Label;
	public UILabel choice2Label;
	
	private Action choice1action;
	private Action choice2action;

	public void Setup(string text, string choice1, string choice2, Action _choice1action, Action _choice2action)
	{
		if (textLabel != null)
		{
			textLabel.text = text;
		}

		if (choice1Label != null)
		{
			choice1Label.text = choice1;
		}

		if (choice2Label != null)
		{
			choice2Label.text = choice2;
		}

		choice1action = _choice1action;
		choice2action = _choice2action;
	}

	/// <summary>
	/// Runs this choice's callback if one is set, then dismisses through the controller when one is
	/// present instead of calling Close. Choice2Action does the same for the second choice.
	/// </summary>
	public void Choice1Action()
	{
		if (choice1action != null)
		{
			choice1action();
		}

		if (controller)
		{
			controller.Dismiss();
		}
	}

	public void Choice2Action()
	{
		if (choice2action != null)
		{
			choice2action();
		}

		if (controller)
		{
			controller.Dismiss();
		}
	}
}
