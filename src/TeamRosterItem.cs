using System;
using UnityEngine;

/// <summary>
/// Roster row of one player, shown by its PlayerItem. Its buttons hand the player's ID to the
/// list's select and info actions (either may be null); after a select the list's refresh action,
/// if any, runs.
/// </summary>
public class TeamRosterItem : MonoBehaviour
{
    public PlayerItem playerItem;

    private string _playerId;
    private Action<string> _selectAction;
    private Action<string> _infoAction;
    private Action _refreshAction;

    public void Set(string playerId, Action<string> selectAction, Action<string> infoAction, Action refreshAction)
    {
        _playerId = playerId;
        _selectAction = selectAction;
        _infoAction = infoAction;
        _refreshAction = refreshAction;
        if (playerItem != null)
        {
            playerItem.Set(playerId);
        }
    }

    public void SelectAction()
    {
        if (_selectAction != null)
        {
            _selectAction(_playerId);
            if (_refreshAction != null)
            {
                _refreshAction();
            }
        }
    }

    public void InfoAction()
    {
        if (_infoAction != null)
        {
            _infoAction(_playerId);
        }
    }
}
