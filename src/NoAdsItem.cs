/*
 * Fills a store row telling the user that any purchase turns off video ads, using two fixed texts
 * looked up through Strings.GetString.
 */
using UnityEngine;
using Zenmetor.Localization;

public class NoAdsItem : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel descriptionLabel;

    public void Set()
    {
        if (titleLabel != null)
        {
            titleLabel.text = Strings.GetString("NO MORE ADS");
        }
        if (descriptionLabel != null)
        {
            descriptionLabel.text = Strings.GetString("Any purchase will disable video ads! Play without interruptions!");
        }
    }
}
