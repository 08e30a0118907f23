using System;
using System.Collections.Generic;

/// <summary>
/// The summaries of the user's games as the server last listed them, by game ID, and the server
/// time of that listing.
/// </summary>
public class GameList
{
    readonly List<GameMetaData> games = new List<GameMetaData>();

    /// <summary>
    /// Server time of the last full listing; the next request asks only for changes since then.
    /// </summary>
    public DateTime lastRefreshDateTime;

    /// <summary>
    /// Adds the game, replacing a game with the same ID.
    /// </summary>
    public void Add(GameMetaData game)
    {
        Delete(game.ID);
        games.Add(game);
    }

    public void Clear()
    {
        games.Clear();
    }

    public bool Contains(string gameID)
    {
        return Get(gameID) != null;
    }

    public int Count()
    {
        return games.Count;
    }

    /// <summary>
    /// Removes the game with that ID, if listed.
    /// </summary>
    public void Delete(string gameID)
    {
        games.RemoveAll(game => game.ID == gameID);
    }

    /// <summary>
    /// The game with that ID, or null.
    /// </summary>
    public GameMetaData Get(string gameID)
    {
        return games.Find(game => game.ID == gameID);
    }

    /// <summary>
    /// A copy of the list, safe to keep while games are added or deleted.
    /// </summary>
    public List<GameMetaData> ToList()
    {
        return new List<GameMetaData>(games);
    }
}
