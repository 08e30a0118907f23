/*
 * Sets up a Facebook panel: one flag sets the button's visibility, and the other picks challenge
 * texts for logged-in players or log-in-for-a-reward texts.
 */
using UnityEngine;

public class FBFindAFriendItem : MonoBehaviour
{
    public GameObject fbButton;
    public UILabel FBLabel;
    public UILabel FBRewardLabel;
    public UILabel TitleLabel;
    public UILabel DescriptionLabel;

    public void Set(bool bEnableFBButton, bool bAlreadyLoggedIn)
    {
        // All four labels are written only when fbButton is assigned, and they are not
        // null-checked, so they need to be assigned along with it.
        if (fbButton != null)
        {
            fbButton.SetActive(bEnableFBButton);

            if (bAlreadyLoggedIn)
            {
                TitleLabel.text = Zenmetor.Localization.Strings.GetString("PLAY WITH FRIENDS!");
                DescriptionLabel.text = Zenmetor.Localization.Strings.GetString("Your Facebook friends are waiting...  Challange them today!");
                // Logged-in players get no reward line; the empty string is passed through the
                // localizer.
                FBRewardLabel.text = Zenmetor.Localization.Strings.GetString(string.Empty);
                FBLabel.text = Zenmetor.Localization.Strings.GetString("Challenge Your Friends");
            }
            else
            {
                TitleLabel.text = Zenmetor.Localization.Strings.GetString("LOGIN TO FACEBOOK!");
                DescriptionLabel.text = Zenmetor.Localization.Strings.GetString("Your Facebook friends are waiting...");
                FBRewardLabel.text = Zenmetor.Localization.Strings.GetString("Login to Get a First Round Draft Pick FREE!");
                FBLabel.text = Zenmetor.Localization.Strings.GetString("Find Your Friends");
            }
        }
    }
}
