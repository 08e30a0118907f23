/*
 * Marks an owned uniform row: the label shows "Active" when active is true and is emptied
 * otherwise.
 */
using UnityEngine;
using Zenmetor.Localization;

public class OwnedUniformItem : MonoBehaviour
{
    public UILabel name;
    public UILabel activeLabel;
    private bool _active;
    public void Set(Uniform uniform, bool active)
    {
        _active = active;
        if (activeLabel != null)
        {
            if (_active)
            {
                activeLabel.text = "Active";
            }
            else
            {
                activeLabel.text = string.Empty;
            }
        }
    }
}
