using UnityEngine;

/// <summary>
/// One reward slot of a reward list: the reward's name with its quantity ("3 Energy Bars",
/// "100 Cash"), or, for a free agent, the player's card in the free agent spot the list hands it.
/// </summary>
public class RewardItem : MonoBehaviour
{
    public UILabel RewardLabel;

    /// <summary>
    /// Where a free agent reward shows the player's card; the list sets it for the slots that have
    /// room for one, and a slot without it shows the player's name only.
    /// </summary>
    public GameObject FreeAgentRoot;
    public PlayerItem FreeAgent;

    /// <summary>
    /// Shows the reward; a free agent's card (when there is a spot for it) shows the player the
    /// local user would get, and the card is hidden for any other reward.
    /// </summary>
    public void Set(RewardData reward)
    {
        string strText = reward.GetNameFromQuantityTypeAndID();
        bool bShowFreeAgent = reward.IsPlayer && FreeAgentRoot != null && FreeAgent != null;
        if (reward.IsPlayer)
        {
            string strPlayerID = reward.FreeAgentIDToDisplayForLocalUser();
            PlayerData player = AppManager.Instance.PlayerDataList.getByID(strPlayerID);
            strText = player != null ? player.Firstname + " " + player.Lastname : string.Empty;
            if (bShowFreeAgent)
            {
                FreeAgent.Set(strPlayerID);
            }
        }
        if (FreeAgentRoot != null)
        {
            FreeAgentRoot.SetActive(bShowFreeAgent);
        }
        if (RewardLabel != null)
        {
            RewardLabel.text = strText;
        }
    }
}
