using UnityEngine;

/// <summary>
/// One news message in the news list: title, text, an optional picture and, when the message
/// names where it goes, a button that opens that link.
/// </summary>
public class NewsItem : MonoBehaviour
{
    public UILabel TitleLabel;
    public UILabel MessageLabel;
    public UITexture Image;
    public GameObject GotoButton;

    private string _goto;

    public void Set(string title, string message, string imageName, string gotoLink)
    {
        ScreenUtil.SafeSetText(TitleLabel, title);
        ScreenUtil.SafeSetText(MessageLabel, message);
        if (Image != null && !string.IsNullOrEmpty(imageName))
        {
            Image.mainTexture = (Texture2D)Resources.Load(imageName, typeof(Texture2D));
        }
        _goto = gotoLink;
        ScreenUtil.SafeSetActive(GotoButton, !string.IsNullOrEmpty(gotoLink));
    }

    public void GotoAction()
    {
        if (!string.IsNullOrEmpty(_goto))
        {
            Application.OpenURL(_goto);
        }
    }
}
