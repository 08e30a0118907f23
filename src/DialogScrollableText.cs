using UnityEngine;

public class DialogScrollableText : UIDialog
{
	public UILabel textLabel = null;

	//-------------------------------------------------------------------------------------------------	
	public void SetText(string text)
	{
		// Without a label the text is dropped. With one, the padding is appended even to empty
		// text.
		if ( textLabel != null )
		{
			// trailing line feeds used to make sure we have enough for two full pages
			textLabel.text = text + "\n \n \n \n \n \n \n";
		}
	}
}
