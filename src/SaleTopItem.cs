using UnityEngine;

/// <summary>
/// Top bracket of a sale in the store list: the sale's headline.
/// </summary>
public class SaleTopItem : MonoBehaviour
{
    public UILabel TextLabel;

    public void Set(string text)
    {
        ScreenUtil.SafeSetText(TextLabel, text);
    }
}
