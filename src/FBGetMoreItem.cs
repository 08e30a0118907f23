/*
 * Shows a Facebook button and a more-games badge; Set localizes both labels and fills the badge
 * count, and Update re-reads that count every frame so the badge tracks changes, hiding itself
 * when the count is zero.
 */
using UnityEngine;

public class FBGetMoreItem : MonoBehaviour
{
    public GameObject fbButton;
    public BadgeItem badgeItem;
    public UILabel FBLabel;
    public UILabel MoreGamesLabel;

    public void Set(bool bEnableFBButton)
    {
        if (fbButton != null)
        {
            fbButton.SetActive(bEnableFBButton);
            FBLabel.text = Zenmetor.Localization.Strings.GetString("Find Your Friends");
        }

        if (badgeItem != null)
        {
            badgeItem.Set(Zenmetor.PlayHavenInterface.GetBadgeNumber());
            MoreGamesLabel.text = Zenmetor.Localization.Strings.GetString("More Games");
        }
    }

    public void Update()
    {
        if (badgeItem != null)
        {
            badgeItem.Set(Zenmetor.PlayHavenInterface.GetBadgeNumber());
        }
    }
}
