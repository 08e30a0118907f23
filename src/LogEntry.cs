/// <summary>
/// Fills one log row: it sets the text, stretches the background vertically by the label's relative
/// height, and shows the player item only when player data is given.
/// </summary>
public class LogEntry : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject Background;
    public UILabel TextLabel;
    public PlayerItem PlayerInfoItem;

    public void Setup(string text, PlayerData playerData = null)
    {
        if (this.TextLabel != null)
        {
            this.TextLabel.text = text;
        }
        if (this.Background != null)
        {
            // Multiplies the current scale, so each call compounds: a y scale of 1 with
            // relativeSize.y 3 becomes 3, and a second call makes it 9.
            UnityEngine.Vector3 ls = this.Background.transform.localScale;
            ls.y *= this.TextLabel.relativeSize.y;
            this.Background.transform.localScale = ls;
        }
        if (this.PlayerInfoItem != null)
        {
            if (playerData != null)
            {
                this.PlayerInfoItem.gameObject.SetActive(true);
                this.PlayerInfoItem.Set(playerData.ID, EPlayerPosition.None);
            }
            else
            {
                this.PlayerInfoItem.gameObject.SetActive(false);
            }
        }
    }
}
