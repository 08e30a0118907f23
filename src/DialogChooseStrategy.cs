/*
 * A generic four-option strategy picker whose title, two text lines, option captions and callbacks
 * all come from the caller. Setup also shows or hides the steal, bunt and pinch-hit option objects
 * from three flags. Each option handler first asks HUDController to accept the click, then runs
 * its callback and dismisses the dialog.
 */
using UnityEngine;
using System;
using Zenmetor.Localization;

public class DialogChooseStrategy : UIDialog 
{
	public UILabel	titleLabel;
	public UILabel	text1Label;
	public UILabel	text2Label;
	public UILabel	strategy1Label;
	public UILabel	strategy2Label;
	public UILabel	strategy3Label;
	public UILabel	strategy4Label;
	public GameObject stealOption;
	public GameObject buntOption;
	public GameObject pinchHitOption;
	
	Action strategy1action;
	Action strategy2action;
	Action strategy3action;
	Action strategy4action;
	
	/// <summary>
	/// The labels are null-checked, but stealOption, buntOption and pinchHitOption are dereferenced
	/// directly, so those three must be assigned in the prefab. Any callback may be null.
	/// </summary>
	public void Setup(string _title, string _text1, string _text2, string _strategy1title, Action _strategy1action, string _strategy2title, Action _strategy2action, string _strategy3title, Action _strategy3action, string _strategy4title, Action _strategy4action, bool showSteal, bool showBunt, bool showPinchHit)
	{
		if(titleLabel != null) titleLabel.text = _title;
		if(text1Label != null) text1Label.text = _text1;
		if(text2Label != null) text2Label.text = _text2;
		if(strategy1Label != null) strategy1Label.text = _strategy1title;
		if(strategy2Label != null) strategy2Label.text = _strategy2title;
		if(strategy3Label != null) strategy3Label.text = _strategy3title;
		if(strategy4Label != null) strategy4Label.text = _strategy4title;
		
		strategy1action = _strategy1action;
		strategy2action = _strategy2action;
		strategy3action = _strategy3action;
		strategy4action = _strategy4action;
		
		// Each show flag maps directly to its object's active state: true shows the option, false
		// hides it.
		if(showSteal)
		{
			stealOption.SetActive(true);
		}
		else
		{
			stealOption.SetActive(false);
		}
		if(showBunt)
		{
			buntOption.SetActive(true);
		}
		else
		{
			buntOption.SetActive(false);
		}
		if(showPinchHit)
		{
			pinchHitOption.SetActive(true);
		}
		else
		{
			pinchHitOption.SetActive(false);
		}
	}
	
	public void Strategy1Action()
	{
        // Passes this dialog's own collider to ProposeClick. When ProposeClick returns false, the
        // click is dropped: no callback runs and the dialog stays open.
        if (!HUDController.Instance.ProposeClick(gameObject.GetComponent<Collider>()))
            return;

		// The caller's callback runs before the dialog is dismissed.
		if(strategy1action != null)strategy1action();
		if(controller)
		{
			controller.Dismiss();
		}
	}
	
	public void Strategy2Action()
	{
        if (!HUDController.Instance.ProposeClick(gameObject.GetComponent<Collider>() ))
            return;

		if(strategy2action != null) strategy2action();
		if(controller)
		{
			controller.Dismiss();
		}
	}
	
	public void Strategy3Action()
	{
		if (!HUDController.Instance.ProposeClick(gameObject.GetComponent<Collider>()))
			return;

		if(strategy3action != null) strategy3action();
		if(controller)
		{
			controller.Dismiss();
		}
	}
	
	public void Strategy4Action()
	{
		if (!HUDController.Instance.ProposeClick(gameObject.GetComponent<Collider>()))
			return;

		if(strategy4action != null) strategy4action();
		if(controller)
		{
			controller.Dismiss();
		}
	}
}
