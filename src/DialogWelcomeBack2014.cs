/*
 * Welcome-back dialog: Setup writes the three texts into whichever labels are assigned and stores
 * a callback, which OnCollect runs, if one was given, before closing; OnCancel only closes.
 */
using UnityEngine;
using System;
using Zenmetor.Localization;

public class DialogWelcomeBack2014 : UIDialog
{
    public UILabel textLabel;
    public UILabel collectTextLabel;
    public UILabel laterTextLabel;
	
	private Action _collectAction;
	
	public void Setup(string text, string collectText, string laterText, Action collectAction)
	{
		if (textLabel != null)
		{
			textLabel.text = text;
		}
		
		if (collectTextLabel != null)
		{
			collectTextLabel.text = collectText;
		}
		
		if (laterTextLabel != null)
		{
			laterTextLabel.text = laterText;
		}
		
		_collectAction = collectAction;
	}
	
	public void OnCollect()
	{
		if (_collectAction != null)
		{
			_collectAction();
		}
		Close();
	}
	
	public void OnCancel()
	{
		Close();
	}
}
