/*
 * Shows or hides a badge and writes its text: a null or empty string, or the number zero, hides
 * the badge root, and any other value shows it and copies the value into the label. A hidden badge
 * keeps its old label text.
 */
using UnityEngine;

public class BadgeItem : MonoBehaviour
{
    public GameObject badgeRoot;  // Note that this MUST NOT BE the same gameObject with the component on it. That object will be disabled forever.
    public UILabel badgeLabel;

    public void Set(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            if (badgeRoot != null)
            {
                badgeRoot.SetActive(false);
            }
        }
        else
        {
            if (badgeRoot != null)
            {
                badgeRoot.SetActive(true);
            }
            if (badgeLabel != null)
            {
                badgeLabel.text = text;
            }
        }
    }

    public void Set(int number)
    {
        // Only zero hides the badge; a negative count such as -2 is shown as "-2".
        if (number == 0)
        {
            if (badgeRoot != null)
            {
                badgeRoot.SetActive(false);
            }
        }
        else
        {
            if (badgeRoot != null)
            {
                badgeRoot.SetActive(true);
            }
            if (badgeLabel != null)
            {
                badgeLabel.text = number.ToString();
            }
        }
    }
}
