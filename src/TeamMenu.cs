using UnityEngine;

/// <summary>
/// Base of the roster menus: a table of section titles and player rows that a subclass fills in
/// Refresh, rebuilt each time the menu is entered. Selecting a player opens the swap dialog for
/// him; a swap redraws the list.
/// </summary>
public class TeamMenu : ShellMenu
{
    public UIVTable table;
    public GameObject rosterTitlePrefab;
    public GameObject rosterItemPrefab;
    public GameObject swapDialogPrefab;

    /// <summary>
    /// Which team menu this is; the subclass sets it in Init.
    /// </summary>
    public TeamMenuType State;

    /// <summary>
    /// The player whose swap dialog is open, null while none is.
    /// </summary>
    public string selectedPlayerID;

    public override void Init()
    {
        base.Init();
        table.Init();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Refresh();
    }

    /// <summary>
    /// A section title row; titles stand for no player, so their row ID is empty.
    /// </summary>
    protected void AddRosterTitle(string title)
    {
        GameObject go = (GameObject)Instantiate(rosterTitlePrefab);
        TeamRosterSectionTitleItem item = go.GetComponent<TeamRosterSectionTitleItem>();
        if (item != null)
        {
            item.Set(title);
        }
        table.AddItem(go, string.Empty);
        SetForwardEventsTarget(go, table.gameObject);
    }

    /// <summary>
    /// A row for the player, kept under his ID; an empty roster slot adds none.
    /// </summary>
    protected void AddRosterItem(string playerId)
    {
        if (string.IsNullOrEmpty(playerId))
        {
            return;
        }
        GameObject go = (GameObject)Instantiate(rosterItemPrefab);
        TeamRosterItem item = go.GetComponent<TeamRosterItem>();
        if (item != null)
        {
            item.Set(playerId, OnPlayerSelected, OnPlayerInfo, null);
        }
        table.AddItem(go, playerId);
        SetForwardEventsTarget(go, table.gameObject);
    }

    private void OnPlayerSelected(string playerId)
    {
        selectedPlayerID = playerId;
        GameObject go = (GameObject)Instantiate(swapDialogPrefab);
        go.transform.parent = parent.popupsRoot != null ? parent.popupsRoot : parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        TeamSwapDialog dialog = go.GetComponent<TeamSwapDialog>();
        dialog.Set(playerId, OnPlayersSwapped);
        dialog.OnClose += () => selectedPlayerID = null;
        dialog.Show();
    }

    private void OnPlayerInfo(string playerId)
    {
        ShellManager.Instance.ShowPlayerInfoDialog(AppManager.Instance.PlayerDataList.getByID(playerId), OnPlayersSwapped);
    }

    /// <summary>
    /// The roster has changed: the list is rebuilt.
    /// </summary>
    private void OnPlayersSwapped(string playerId, string withPlayerId)
    {
        Refresh();
    }
}
