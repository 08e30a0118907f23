/*
 * A rating prompt that keeps three caller callbacks. Each button runs its callback if one was
 * given and then closes the dialog either way.
 */
using UnityEngine;
using System;

public class DialogRateGame : UIDialog
{
	private Action _notThisVersionAction;
	private Action _rateAction;
	private Action _maybeLaterAction;

	/// <summary>
	/// Calling Set again replaces all three callbacks.
	/// </summary>
	public void Set(Action rateAction, Action maybeLaterAction, Action notThisVersionAction)
	{
		_notThisVersionAction = notThisVersionAction;
		_rateAction = rateAction;
		_maybeLaterAction = maybeLaterAction;
	}

	public void NotThisVersionAction()
	{
		if (_notThisVersionAction != null)
		{
			_notThisVersionAction();
		}
		Close();
	}

	public void RateAction()
	{
		if (_rateAction != null)
		{
			_rateAction();
		}
		Close();
	}

	public void MaybeLaterAction()
	{
		if (_maybeLaterAction != null)
		{
			_maybeLaterAction();
		}
		Close();
	}
}
