/*
 * Shows a header title and stores an info callback, which InfoAction runs when one was given.
 */
using UnityEngine;

public class BlitzHeaderItem : MonoBehaviour
{
    public UILabel Title;
	
    private System.Action _infoAction;

    public void Set(string title, System.Action infoAction)
	{
		_infoAction = infoAction;
		if(Title != null)
			Title.text = title;
	}

    private void InfoAction()
	{
		if(_infoAction != null)
            _infoAction();
	}
}
