/*
 * Puts a caller-supplied title on the header label, when one is assigned.
 */
using UnityEngine;
using Zenmetor.Localization;

public class DraftPicksHeader : MonoBehaviour
{
    public UILabel  Title;
    public void Set(string title)
    {
        if (Title != null)
        {
            Title.text = title;
        }
    }
}
