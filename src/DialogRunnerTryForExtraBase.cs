/*
 * Shows three lines of text and two labelled choices, storing the caller's callback for each
 * choice. Pressing a choice runs its callback, if any, and then dismisses the dialog through its
 * controller when one is set.
 */
using UnityEngine;

public class DialogRunnerTryForExtraBase : UIDialog
{
	public UILabel text1Label = null;
	
	public UILabel text2Label = null;
	
	public UILabel text3Label = null;
	
	public UILabel choice1Label = null;
	
	public UILabel choice2Label = null;
	
	private System.Action choice1action = null;

	private System.Action choice2action = null;
		
	/// <summary>
	/// Each label is written only if it is assigned. The callbacks are stored either way, and a
	/// null callback simply goes straight to the dismissal.
	/// </summary>
	public void Setup(string text1, string text2, string text3, string choice1, string choice2, System.Action _choice1action, System.Action _choice2action)
	{
		if ( text1Label != null )
		{
			text1Label.text = text1;
		}
		if ( text2Label != null )
		{
			text2Label.text = text2;
		}
		if ( text3Label != null )
		{
			text3Label.text = text3;
		}
		if ( choice1Label != null )
		{
			choice1Label.text = choice1;
		}
		if ( choice2Label != null )
		{
			choice2Label.text = choice2;
		}
		choice1action = _choice1action;
		choice2action = _choice2action;
	}
	

	//-------------------------------------------------------------------------------------------------		
	public void Choice1Action()
	{
		if ( null != choice1action )
		{
			choice1action();
		}

		if (controller)
			controller.Dismiss();
	}
	
	//-------------------------------------------------------------------------------------------------		
	public void Choice2Action()
	{
		if ( null != choice2action )
		{
			choice2action();
		}

		if (controller)
			controller.Dismiss();
	}
	

}
