using System.Collections.Generic;

/// <summary>
/// What a finished game changes in the local user's data: career stats, division progression and
/// the competition it was played in (bracket tournament, league, prime event), and how a game ends
/// early by resignation or an expired turn. The Update* calls change the local data only and
/// return whether there is something to save; the caller saves it.
/// </summary>
public static class GameManager
{
    /// <summary>
    /// Adds the game to the user's career: overall record and streak (positive for wins, negative
    /// for losses), the record against this opponent (by team name) and the team's and players'
    /// stats of the game, each counting the game as played. The game's yards, points and win are
    /// posted to the leaderboards.
    /// </summary>
    public static void UpdateAllUserTeamAndPlayerStatsForLocalUser(GameData game)
    {
        UserData userData = AppManager.Instance.UserData;
        UserStatData statData = userData.UserStatData;
        bool won = game.DidCurrentUserWon();
        TeamData team = game.UserTeam();
        string opponentName = game.OpponentTeam().Name;

        if (won)
        {
            statData.OverallWins++;
        }
        else
        {
            statData.OverallLosses++;
        }
        statData.OverallStreak = NextStreak(statData.OverallStreak, won);

        if (statData.HeadToHeadStats == null)
        {
            statData.HeadToHeadStats = new List<HeadToHeadStat>();
        }
        HeadToHeadStat headToHead = statData.HeadToHeadStats.Find(h => h.OpponentName == opponentName);
        if (headToHead == null)
        {
            headToHead = new HeadToHeadStat { OpponentName = opponentName };
            statData.HeadToHeadStats.Add(headToHead);
        }
        if (won)
        {
            headToHead.Wins++;
        }
        else
        {
            headToHead.Losses++;
        }
        headToHead.Streak = NextStreak(headToHead.Streak, won);

        AddStats(userData.ForTeamStats, team.TeamStats);
        CountGamePlayed(userData.ForTeamStats);
        Persistence.Leaderboard.UpdateLeaderboardData(new Dictionary<string, long> { { "YARDS", team.TeamStats.Get(EStats.TotalYards) },
            { "POINTS", team.TeamStats.Get(EStats.ScoringTotalPoints) }, { "WINS", won ? 1 : 0 } }, null);
        if (team.PlayerStats != null)
        {
            foreach (KeyValuePair<string, Stats> player in team.PlayerStats.Items)
            {
                if (!userData.PlayerStats.Items.ContainsKey(player.Key))
                {
                    userData.PlayerStats.Items[player.Key] = new Stats();
                }
                AddStats(userData.PlayerStats.Items[player.Key], player.Value);
                CountGamePlayed(userData.PlayerStats.Items[player.Key]);
            }
        }
    }

    static int NextStreak(int streak, bool won)
    {
        if (won)
        {
            return streak > 0 ? streak + 1 : 1;
        }
        return streak < 0 ? streak - 1 : -1;
    }

    /// <summary>
    /// One more game played in the career stats: the per-game stats divide by it, and the stats
    /// menus list only the players who have played.
    /// </summary>
    static void CountGamePlayed(Stats total)
    {
        total.Items[EStats.GamesPlayed] = total.Get(EStats.GamesPlayed) + 1;
    }

    static void AddStats(Stats total, Stats game)
    {
        if (game == null)
        {
            return;
        }
        foreach (KeyValuePair<EStats, int> stat in game.Items)
        {
            total.Items[stat.Key] = total.Get(stat.Key) + stat.Value;
        }
    }

    /// <summary>
    /// Moves the user along their division's progression. A playoff game counts toward the series:
    /// enough wins win the playoffs (promotion, or a championship of the top division), enough
    /// losses lose them and the division wins start again. Any other won game against a team of the
    /// user's division or above is a division win, and enough of them reach the playoffs. A user who
    /// resigned while trailing loses a division win. The Just* flags tell what this game did.
    /// </summary>
    public static bool UpdateProgressionInfoForLocalUser(GameData game)
    {
        UserData userData = AppManager.Instance.UserData;
        UserProgressionData progression = userData.UserProgressionData;
        ProgressionDivisions divisions = AppManager.Instance.Configuration.ProgressionDivisions;
        ProgressionDivision division = divisions.getByRank(progression.DivisionRank);
        string before = progression.ToXML();

        progression.JustMadePlayoffs = false;
        progression.JustLostPlayoffs = false;
        progression.JustWonPlayoffsAndGotPromoted = false;
        progression.JustWonPlayoffsForHighestDivChampionship = false;

        bool won = game.DidCurrentUserWon();
        if (division != null && game.Matchup == MatchType.PlayoffSimulation && progression.CurrentlyInPlayoffs)
        {
            if (won)
            {
                progression.PlayoffWins++;
                if (progression.PlayoffWins >= division.WinsToCompletePlayoffs)
                {
                    progression.DivisionRankForMostRecentPlayoffWin = progression.DivisionRank;
                    if (progression.DivisionRank < divisions.getMaxDivisionRank())
                    {
                        progression.JustWonPlayoffsAndGotPromoted = true;
                    }
                    else
                    {
                        progression.HighestDivisionChampionships++;
                        progression.JustWonPlayoffsForHighestDivChampionship = true;
                    }
                }
            }
            else
            {
                progression.PlayoffLosses++;
                if (progression.PlayoffLosses >= division.WinsToCompletePlayoffs)
                {
                    progression.JustLostPlayoffs = true;
                    progression.CurrentlyInPlayoffs = false;
                    progression.DivisionWins = 0;
                    progression.PlayoffWins = 0;
                    progression.PlayoffLosses = 0;
                }
            }
        }
        else if (division != null && !progression.CurrentlyInPlayoffs)
        {
            if (won && game.OpponentTeam().DivisionRank >= progression.DivisionRank)
            {
                progression.DivisionWins++;
                if (progression.DivisionWins >= division.WinsToReachPlayoffs)
                {
                    progression.CurrentlyInPlayoffs = true;
                    progression.JustMadePlayoffs = true;
                    progression.PlayoffWins = 0;
                    progression.PlayoffLosses = 0;
                }
            }
            else if (game.ResignedBy == userData.ID && game.GetDeltaScoreForLocalUser() < 0 && progression.DivisionWins > 0)
            {
                progression.DivisionWins--;
            }
        }
        return progression.ToXML() != before;
    }

    /// <summary>
    /// Records the game of the current round of the user's bracket tournament: a win moves on to
    /// the next round (RoundIndex 4 is the championship), a loss ends the tournament.
    /// </summary>
    public static bool UpdateBracketTournamentInfoForLocalUser(GameData game)
    {
        BracketTournamentData tournament = AppManager.Instance.UserData.BracketTournamentData;
        if (tournament == null || tournament.BracketTournamentId == null || tournament.Complete)
        {
            return false;
        }
        BracketTournamentRoundData round = tournament.GetRoundDataFromIndex(tournament.RoundIndex);
        if (round == null)
        {
            return false;
        }
        round.FinalScoreUserMostRecentGame = UserScore(game);
        round.FinalScoreOpponentMostRecentGame = OpponentScore(game);
        if (game.DidCurrentUserWon())
        {
            round.Wins++;
            tournament.RoundIndex++;
        }
        else
        {
            round.Losses++;
            tournament.Complete = true;
        }
        return true;
    }

    /// <summary>
    /// Records the user's home game of the league the game was played in (its CompetitionID). A
    /// resigned game is a forfeit: 0 for the user and at least 1 for the opponent. A league the user
    /// is not in, or an opponent already played at home, changes nothing.
    /// </summary>
    public static bool UpdateLeagueInfoAfterHomeGameCompletedByLocalUser(GameData game, bool resigned)
    {
        UserData userData = AppManager.Instance.UserData;
        LeagueData league = userData.LeagueList.Get(game.CompetitionID);
        LeagueUserData entry = league == null ? null : league.GetLeagueUserDataForID(userData.ID);
        if (entry == null)
        {
            return false;
        }
        if (entry.LeagueGameProgressionDataList == null)
        {
            entry.LeagueGameProgressionDataList = new List<LeagueGameProgressionData>();
        }
        string opponentID = game.OpponentID(userData.ID);
        if (entry.LeagueGameProgressionDataList.Exists(g => g.OpponentId == opponentID))
        {
            return false;
        }
        LeagueGameProgressionData result = new LeagueGameProgressionData { OpponentId = opponentID, UserFinalScore = UserScore(game), OpponentFinalScore = OpponentScore(game) };
        if (resigned)
        {
            result.UserFinalScore = 0;
            result.OpponentFinalScore = System.Math.Max(1, result.OpponentFinalScore);
        }
        entry.LeagueGameProgressionDataList.Add(result);
        entry.LastUpdateTime = AppManager.Instance.CurrentDateTime();
        return true;
    }

    /// <summary>
    /// A won game of the running prime event adds the points the user scored in it to the event
    /// score, which is posted to the event's leaderboard. A lost or resigned game scores nothing.
    /// </summary>
    public static bool UpdatePrimeEventInfoAfterGameCompleted(GameData game, bool resigned)
    {
        UserPrimeEventData eventData = AppManager.Instance.UserData.PrimeEventData;
        if (eventData == null || eventData.State != PrimeEventState.Started || resigned || !game.DidCurrentUserWon() || UserScore(game) <= 0)
        {
            return false;
        }
        eventData.Score += UserScore(game);
        Persistence.Leaderboard.UpdateSimpleLeaderboardData(eventData.PrimeEventID, eventData.Score, null);
        return true;
    }

    /// <summary>
    /// The local user gives up an unfinished game: it ends as a loss for them. A game with a real
    /// opponent who has not taken a turn yet is marked for deletion instead of being handed to
    /// them. False when the game was already over.
    /// </summary>
    public static bool MarkGameAsResigned(GameData game)
    {
        if (game.Complete)
        {
            return false;
        }
        game.ResignedBy = AppManager.Instance.UserData.ID;
        game.GameShouldBeDeleted = game.IsGameTurnBasedBetweenTwoRealLifeUsers() && !HasOpponentTakenATurn(game);
        game.MarkComplete();
        return true;
    }

    /// <summary>
    /// Ends a game whose opponent let the turn marked for them (NeedToExpireFor) expire: it counts
    /// as their resignation and the game is marked for deletion. A game that is over or whose turn
    /// the opponent has taken meanwhile is left alone.
    /// </summary>
    public static void ExpireGameForOpponent(GameData game)
    {
        string opponentID = game.OpponentID(AppManager.Instance.UserData.ID);
        if (game.Complete || game.NextTurnUserID() != opponentID || game.NeedToExpireFor != opponentID)
        {
            return;
        }
        game.ResignedBy = opponentID;
        game.GameShouldBeDeleted = true;
        game.MarkComplete();
    }

    /// <summary>
    /// The opponent's time for their turn of a live game ran out: the game ends as their
    /// resignation.
    /// </summary>
    public static void MarkLiveGameAsExpiredForOpponentUser(GameData game)
    {
        string opponentID = game.OpponentID(AppManager.Instance.UserData.ID);
        game.NeedToExpireFor = opponentID;
        game.ResignedBy = opponentID;
        game.MarkComplete();
    }

    /// <summary>
    /// Resigning costs the user something: any competition or playoff game is lost, and in another
    /// game a user trailing in the score loses a division win they have.
    /// </summary>
    public static bool WouldCurrentUserGetPenaltyIfHeResignedGame(GameData game)
    {
        switch (game.Matchup)
        {
            case MatchType.TournamentSimulation:
            case MatchType.LeagueSimulation:
            case MatchType.PrimeEventSimulation:
            case MatchType.PlayoffSimulation:
                return true;
        }
        UserProgressionData progression = AppManager.Instance.UserData.UserProgressionData;
        return game.GetDeltaScoreForLocalUser() < 0 && !progression.CurrentlyInPlayoffs && progression.DivisionWins > 0;
    }

    static bool HasOpponentTakenATurn(GameData game)
    {
        return game.IsCurrentUserVisitingTeam() ? game.HomeTeamUserDataFirstTurnUpdate : game.VisitingTeamUserDataFirstTurnUpdate;
    }

    static int UserScore(GameData game)
    {
        return game.IsCurrentUserVisitingTeam() ? game.Scoreboard.VisitingTeamScore : game.Scoreboard.HomeTeamScore;
    }

    static int OpponentScore(GameData game)
    {
        return game.IsCurrentUserVisitingTeam() ? game.Scoreboard.HomeTeamScore : game.Scoreboard.VisitingTeamScore;
    }
}
