/*
 * Tutorial popup. Init toggles the QB picture and the choice buttons and sets the choice label,
 * while SetText fills the title, body and step text, skipping any label that is not assigned.
 */
using UnityEngine;
using Zenmetor.Localization;

public class DialogTutorial : UIDialog
{
    public UILabel textLabel;
    public UILabel titleLabel;
    public UILabel qbChoiceLabel;
    public UILabel stepLabel;
    public GameObject qbObject;
    public GameObject useQBChoiceObject;

    public void Init(bool bShowQBPicture, bool bShowQBVisionButtons)
    {
        if ( qbObject != null ) qbObject.SetActive(bShowQBPicture);
        if (useQBChoiceObject != null) useQBChoiceObject.SetActive(bShowQBVisionButtons);
        if (qbChoiceLabel != null) qbChoiceLabel.text = Strings.GetString("OUTLET PASS");
    }

    public void SetText(string title, string text, string stepText)
    {
        if (titleLabel != null) titleLabel.text = title;
        if (textLabel != null) textLabel.text = text;
        if (stepLabel != null) stepLabel.text = stepText;
    }
}
