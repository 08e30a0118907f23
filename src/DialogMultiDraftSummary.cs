/*
 * Lists a multi-draft's bought players as TeamRosterItem rows in a table, under a MultiDraftItem
 * set from the same MultiDraft. Both Close and OK close the dialog and play the slide sound.
 */
using Zenmetor.Localization;
using UnityEngine;

public class DialogMultiDraftSummary : UIDialog
{
    public GameObject MultiDraftPickSummaryPrefab;
    public UIVTable table;
    public MultiDraftItem multiDraftItem;
    private MultiDraft _md;

    public void Set(MultiDraft md)
    {
        _md = md;

        if(multiDraftItem != null)
        {
            multiDraftItem.Set(md, this);
        }

        // Walks from the last index down, so rows are added in the reverse of BoughtPlayers order.
        for (int i = _md.BoughtPlayers.Count - 1; i >= 0; i--)
        {
            AddPurchasedRosterItem(i);
        }
    }

    private void AddPurchasedRosterItem(int index)
    {

        GameObject itemGO = (GameObject)GameObject.Instantiate(MultiDraftPickSummaryPrefab);
        if (itemGO != null)
        {
            TeamRosterItem item = itemGO.GetComponent<TeamRosterItem>();

            item.Set(_md.BoughtPlayers[index].ID, null, null, null);
            table.AddItem(itemGO);
            SetForwardEventsTarget(itemGO, table.gameObject);
        }
    }

    public void CloseAction()
    {
        Close();
        AppManager.Instance.GameSoundManager.PlayUISlide();
    }

    public void OkAction()
    {
        CloseAction();
    }
}
