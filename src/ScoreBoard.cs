/*
 * Drives an in-game scoreboard for a GameData: team names, scores, quarter, clock,
 * down-and-distance and ball position. Set stores the game and lays out the team names. It then
 * calls Update directly so the labels are filled and the final-game state is known before it
 * chooses between the post-game leaders panel and the game info panel. Each later Update compares
 * current scoreboard values with cached copies in the paired prev/current check objects, and
 * rewrites a label only when something it shows has changed. The check objects are created in
 * Start, and Set runs Start itself if it is called first.
 */
using System;
using Zenmetor.Localization;
using UnityEngine;

public class ScoreBoard : MonoBehaviour
{
	public GameObject GameInfo;

	public GameObject PostGameLeadersRoot;

	public PostGameLeaders PostGameLeaders;

	public GameObject PostGameLeadersRoot1vs1;

	public PostGameLeaders1vs1 PostGameLeaders1vs1;

	public UILabel VTeamName;

	public UILabel VTeamNameLong;

	public UILabel VTeamScore;

	public UILabel HTeamName;

	public UILabel HTeamNameLong;

	public UILabel HTeamScore;

	public UILabel QtrLabel;

	public UILabel ClockLabel;

	public UILabel DownLabel;

	public UILabel BallOnLabel;

	/// <summary>
	/// Shown when two or fewer minutes remain in quarter 2 or 4.
	/// </summary>
	public GameObject ClockLowIndicator;

	public GameObject PrimeBoostIndicator;

	private GameData game;

	/// <summary>
	/// Score last written to VTeamScore, which always shows the user's team; -1 forces the first
	/// write.
	/// </summary>
	private int prevVisitingTeamScore = -1;

	/// <summary>
	/// Score last written to HTeamScore, the opponent's score; -1 forces the first write.
	/// </summary>
	private int prevHomeTeamScore = -1;

	private ScoreBoard.QuarterCheck prevQuarterCheck;

	private ScoreBoard.QuarterCheck currentQuarterCheck;

	private ScoreBoard.BallOnCheck prevBallOnCheck;

	private ScoreBoard.BallOnCheck currentBallOnCheck;

	private ScoreBoard.DownCheck prevDownCheck;

	private ScoreBoard.DownCheck currentDownCheck;

	private ScoreBoard.ClockCheck prevClockCheck;

	private ScoreBoard.ClockCheck currentClockCheck;

	/// <summary>
	/// Deadline for the CollegeOT countdown, copied from the game in Set.
	/// </summary>
	private DateTime expirationTime;

	private bool isComplete;

	private void Start()
	{
		this.prevQuarterCheck = new ScoreBoard.QuarterCheck();
		this.currentQuarterCheck = new ScoreBoard.QuarterCheck();
		this.prevBallOnCheck = new ScoreBoard.BallOnCheck();
		this.currentBallOnCheck = new ScoreBoard.BallOnCheck();
		this.prevDownCheck = new ScoreBoard.DownCheck();
		this.currentDownCheck = new ScoreBoard.DownCheck();
		this.prevClockCheck = new ScoreBoard.ClockCheck();
		this.currentClockCheck = new ScoreBoard.ClockCheck();
	}

	/// <summary>
	/// Update shows nothing until a game is given here. The V labels show the user's team and the H
	/// labels the opponent, regardless of which side is home.
	/// </summary>
	public void Set(GameData activeGame)
	{
		this.game = activeGame;
		// The prime boost indicator is only ever switched on, here and in Update, never off.
		if (this.PrimeBoostIndicator != null && this.game.UserTeam().PrimeBoostID != null)
		{
			this.PrimeBoostIndicator.SetActive(true);
		}
		if (this.VTeamName != null)
		{
			// Widths of nine and sixteen W glyphs bound the short and long layouts. A name wider
			// than nine Ws moves to the long label and is scaled from 25 at nine Ws down to 16 at
			// sixteen; Mathf.Lerp clamps, so wider names stay at 16. For example, with widths 90
			// and 160, a name of width 125 gives (125-90)/70 = 0.5 and a scale of 20.5.
			int shortNameWidth = this.VTeamName.font.bmFont.GetGlyphWidth("WWWWWWWWW");
			int longNameWidth = this.VTeamName.font.bmFont.GetGlyphWidth("WWWWWWWWWWWWWWWW");
			float maxScale = 25f;
			float minScale = 16f;
			this.VTeamName.text = activeGame.UserTeam().Name;
			int nameWidth = this.VTeamName.font.bmFont.GetGlyphWidth(this.VTeamName.text);
			if (this.VTeamNameLong != null && nameWidth > shortNameWidth)
			{
				this.VTeamName.gameObject.SetActive(false);
				this.VTeamNameLong.gameObject.SetActive(true);
				if (shortNameWidth > 0f && longNameWidth > 0f)
				{
					float longWidthRange = longNameWidth - shortNameWidth;
					float overflowWidth = nameWidth - shortNameWidth;
					float overflowFraction = overflowWidth / longWidthRange;
					float scale = Mathf.Lerp(maxScale, minScale, overflowFraction);
					this.VTeamNameLong.cachedTransform.localScale = new Vector3(scale, scale);
				}
				this.VTeamNameLong.text = this.VTeamName.text;
			}
		}
		if (this.HTeamName != null)
		{
			// Same layout as the user's team name above, applied to the opponent's name.
			int shortNameWidth = this.HTeamName.font.bmFont.GetGlyphWidth("WWWWWWWWW");
			int longNameWidth = this.HTeamName.font.bmFont.GetGlyphWidth("WWWWWWWWWWWWWWWW");
			float maxScale = 25f;
			float minScale = 16f;
			this.HTeamName.text = activeGame.OpponentTeam().Name;
			int nameWidth = this.HTeamName.font.bmFont.GetGlyphWidth(this.HTeamName.text);
			if (this.HTeamNameLong != null && nameWidth > shortNameWidth)
			{
				this.HTeamName.gameObject.SetActive(false);
				this.HTeamNameLong.gameObject.SetActive(true);
				if (shortNameWidth > 0f && longNameWidth > 0f)
				{
					float longWidthRange = longNameWidth - shortNameWidth;
					float overflowWidth = nameWidth - shortNameWidth;
					float overflowFraction = overflowWidth / longWidthRange;
					float scale = Mathf.Lerp(maxScale, minScale, overflowFraction);
					this.HTeamNameLong.cachedTransform.localScale = new Vector3(scale, scale);
				}
				this.HTeamNameLong.text = this.HTeamName.text;
			}
		}
		// Set can run before Unity calls Start, so the check objects are created here if they are
		// still missing.
		if (this.currentQuarterCheck == null)
		{
			this.Start();
		}
		this.expirationTime = activeGame.LiveGameExpireTime;
		this.isComplete = activeGame.Complete;
		// Called now so isFinal reflects the game before the panel choice below. isFinal is only
		// updated when QtrLabel is assigned and the match is not CollegeOT; otherwise it keeps its
		// default of false.
		this.Update();
		if (this.currentQuarterCheck.isFinal)
		{
			// A final game shows the 1-vs-1 leaders panel only if both its root and its component
			// are assigned; PostGameLeadersRoot and PostGameLeaders are not touched here.
			if (this.PostGameLeadersRoot1vs1 != null && this.PostGameLeaders1vs1 != null)
			{
				this.PostGameLeadersRoot1vs1.SetActive(true);
				this.PostGameLeaders1vs1.Set(this.game);
			}
		}
		else if (this.GameInfo != null)
		{
			this.GameInfo.SetActive(true);
		}
	}

	/// <summary>
	/// Runs every frame and from Set. Each block is skipped when its label is unassigned.
	/// </summary>
	private void Update()
	{
		if (this.game != null)
		{
			if (this.VTeamScore != null)
			{
				// The user's score goes to VTeamScore whichever side they play on, and
				// prevVisitingTeamScore caches that shown value.
				if (this.game.IsCurrentUserVisitingTeam())
				{
					int visitingTeamScore = this.game.Scoreboard.VisitingTeamScore;
					if (this.prevVisitingTeamScore != visitingTeamScore)
					{
						this.VTeamScore.text = visitingTeamScore.ToString();
						this.prevVisitingTeamScore = visitingTeamScore;
					}
				}
				else
				{
					int homeTeamScore = this.game.Scoreboard.HomeTeamScore;
					if (this.prevVisitingTeamScore != homeTeamScore)
					{
						this.VTeamScore.text = homeTeamScore.ToString();
						this.prevVisitingTeamScore = homeTeamScore;
					}
				}
			}
			if (this.HTeamScore != null)
			{
				if (this.game.IsCurrentUserVisitingTeam())
				{
					int homeTeamScore2 = this.game.Scoreboard.HomeTeamScore;
					if (this.prevHomeTeamScore != homeTeamScore2)
					{
						this.HTeamScore.text = homeTeamScore2.ToString();
						this.prevHomeTeamScore = homeTeamScore2;
					}
				}
				else
				{
					int visitingTeamScore2 = this.game.Scoreboard.VisitingTeamScore;
					if (this.prevHomeTeamScore != visitingTeamScore2)
					{
						this.HTeamScore.text = visitingTeamScore2.ToString();
						this.prevHomeTeamScore = visitingTeamScore2;
					}
				}
			}
			if (this.QtrLabel != null)
			{
				if (this.game.Matchup != MatchType.CollegeOT)
				{
					this.currentQuarterCheck.quarter = this.game.Scoreboard.iQuarter;
					this.currentQuarterCheck.isFinal = (this.game.Scoreboard.IsFinal() || this.game.Complete);
					if (!ScoreBoard.QuarterCheck.AreEqual(this.prevQuarterCheck, this.currentQuarterCheck))
					{
						this.QtrLabel.text = Helpers.StringUtils.GetQuarterTextString(this.game.Scoreboard, this.game.Complete);
						this.prevQuarterCheck.quarter = this.currentQuarterCheck.quarter;
						this.prevQuarterCheck.isFinal = this.currentQuarterCheck.isFinal;
					}
				}
				else
				{
					// In CollegeOT the quarter label names whose turn it is. It shows Player 1
					// when the visiting team is to play, meaning the user's turn while visiting or
					// the opponent's turn while home, and Player 2 otherwise.
					int playerNumber = 2;
					if ((this.game.IsYourTurn() && this.game.IsCurrentUserVisitingTeam()) || (!this.game.IsYourTurn() && !this.game.IsCurrentUserVisitingTeam()))
					{
						playerNumber = 1;
					}
					this.QtrLabel.text = string.Format(Strings.GetString("Player") + " {0}/2", playerNumber);
				}
			}
			if (this.ClockLabel != null)
			{
				if (this.game.Matchup == MatchType.CollegeOT)
				{
					if (this.ClockLowIndicator != null)
					{
						this.ClockLowIndicator.SetActive(false);
					}
					// The countdown passes only the Minutes and Seconds components of the
					// remaining TimeSpan, so whole hours are not included. After expiry or
					// completion it passes zero minutes and zero seconds.
					if (this.isComplete || AppManager.Instance.CurrentDateTime() >= this.expirationTime)
					{
						this.ClockLabel.text = Helpers.StringUtils.GetTimeRemainingInQuarterTextString(0, 0, false);
					}
					else
					{
						TimeSpan timeSpan = this.expirationTime - AppManager.Instance.CurrentDateTime();
						this.ClockLabel.text = Helpers.StringUtils.GetTimeRemainingInQuarterTextString(timeSpan.Minutes, timeSpan.Seconds, false);
					}
				}
				else
				{
					this.currentClockCheck.gameComplete = this.game.Complete;
					this.currentClockCheck.seconds = this.game.Scoreboard.iSecondsLeft;
					this.currentClockCheck.minutes = this.game.Scoreboard.iMinutesLeft;
					// The low-clock flag and the prime boost indicator are re-evaluated only when
					// the clock value changes. The quarter tested comes from currentQuarterCheck,
					// filled by the quarter block above, so that block must run first and needs
					// QtrLabel assigned.
					if (!ScoreBoard.ClockCheck.AreEqual(this.prevClockCheck, this.currentClockCheck))
					{
						this.ClockLabel.text = Helpers.StringUtils.GetTimeRemainingInQuarterTextString(this.game.Scoreboard, this.game.Complete);
						this.prevClockCheck.gameComplete = this.currentClockCheck.gameComplete;
						this.prevClockCheck.seconds = this.currentClockCheck.seconds;
						this.prevClockCheck.minutes = this.currentClockCheck.minutes;
						if ((this.currentQuarterCheck.quarter == 2 || this.currentQuarterCheck.quarter == 4) && this.currentClockCheck.minutes <= 2)
						{
							if (this.ClockLowIndicator != null)
							{
								this.ClockLowIndicator.SetActive(true);
							}
						}
						else if (this.ClockLowIndicator != null)
						{
							this.ClockLowIndicator.SetActive(false);
						}
						if (this.PrimeBoostIndicator != null && this.game.UserTeam().PrimeBoostID != null)
						{
							this.PrimeBoostIndicator.SetActive(true);
						}
					}
				}
			}
			if (this.DownLabel != null)
			{
				// Completed games blank the down label, and the ball-on label below likewise.
				if (this.game.Complete)
				{
					this.DownLabel.text = string.Empty;
				}
				else
				{
					this.currentDownCheck.twoPtConvAttempt = this.game.Scoreboard.bThisIsATwoPointConversionAttempt;
					this.currentDownCheck.down = this.game.Scoreboard.iDown;
					this.currentDownCheck.currentLineOfScrimmage = this.game.Scoreboard.iStatisticalSpotLineOfScrimmage;
					this.currentDownCheck.currentEndOfPlay = this.game.Scoreboard.iStatisticalSpotEndOfPlay;
					// The down text is rebuilt when the down, the two-point attempt flag, the line
					// of scrimmage or the end-of-play spot changes.
					if (!ScoreBoard.DownCheck.AreEqual(this.prevDownCheck, this.currentDownCheck))
					{
						this.DownLabel.text = Helpers.StringUtils.GetDownAndDistanceString(this.game.Scoreboard);
						this.prevDownCheck.twoPtConvAttempt = this.currentDownCheck.twoPtConvAttempt;
						this.prevDownCheck.down = this.currentDownCheck.down;
						this.prevDownCheck.currentLineOfScrimmage = this.currentDownCheck.currentLineOfScrimmage;
						this.prevDownCheck.currentEndOfPlay = this.currentDownCheck.currentEndOfPlay;
					}
				}
			}
			if (this.BallOnLabel != null)
			{
				if (this.game.Complete)
				{
					this.BallOnLabel.text = string.Empty;
				}
				else
				{
					// GetBallOn returns the yard value and sets isOwn through the out parameter;
					// both feed the comparison.
					this.currentBallOnCheck.ballOn = this.game.Scoreboard.GetBallOn(out this.currentBallOnCheck.isOwn);
					if (!ScoreBoard.BallOnCheck.AreEqual(this.prevBallOnCheck, this.currentBallOnCheck))
					{
						this.BallOnLabel.text = Helpers.StringUtils.GetBallOnTextString(this.game.Scoreboard);
						this.prevBallOnCheck.ballOn = this.currentBallOnCheck.ballOn;
						this.prevBallOnCheck.isOwn = this.currentBallOnCheck.isOwn;
					}
				}
			}
		}
	}

	/// <summary>
	/// Requires Set to have been called, since game is null before that.
	/// </summary>
	public string GetTimerText()
	{
		return Helpers.StringUtils.GetTimeRemainingInQuarterTextString(this.game.Scoreboard, this.game.Complete);
	}

	/// <summary>
	/// Last-shown and current quarter state. The default quarter of -1 makes the first comparison
	/// differ unless the scoreboard itself reports -1.
	/// </summary>
	private class QuarterCheck
	{
		public int quarter;

		public bool isFinal;

		public QuarterCheck()
		{
			this.quarter = -1;
			this.isFinal = false;
		}

		public QuarterCheck(int quarter, bool isFinal)
		{
			this.quarter = quarter;
			this.isFinal = isFinal;
		}

		public static bool AreEqual(ScoreBoard.QuarterCheck a, ScoreBoard.QuarterCheck b)
		{
			bool result = false;
			if (a.quarter == b.quarter && a.isFinal == b.isFinal)
			{
				result = true;
			}
			return result;
		}
	}

	/// <summary>
	/// Cached ball position. The defaults of -1 and false make the first comparison differ unless
	/// the scoreboard yields the same values.
	/// </summary>
	private class BallOnCheck
	{
		public int ballOn;

		public bool isOwn;

		public BallOnCheck()
		{
			this.ballOn = -1;
			this.isOwn = false;
		}

		public BallOnCheck(int ballOn, bool isOwn)
		{
			this.ballOn = ballOn;
			this.isOwn = isOwn;
		}

		public static bool AreEqual(ScoreBoard.BallOnCheck a, ScoreBoard.BallOnCheck b)
		{
			bool result = false;
			if (a.ballOn == b.ballOn && a.isOwn == b.isOwn)
			{
				result = true;
			}
			return result;
		}
	}

	/// <summary>
	/// Cached down-and-distance inputs; AreEqual reports no change only when all four fields match.
	/// </summary>
	private class DownCheck
	{
		public bool twoPtConvAttempt;

		public int down;

		public int currentLineOfScrimmage;

		public int currentEndOfPlay;

		public DownCheck()
		{
			this.twoPtConvAttempt = false;
			this.down = -1;
			this.currentLineOfScrimmage = -1;
			this.currentEndOfPlay = -1;
		}

		public DownCheck(bool twoPtConvAttempt, int down, int iCurLineOfScrimmage, int iCurEndOfPlay)
		{
			this.twoPtConvAttempt = twoPtConvAttempt;
			this.down = down;
			this.currentLineOfScrimmage = iCurLineOfScrimmage;
			this.currentEndOfPlay = iCurEndOfPlay;
		}

		public static bool AreEqual(ScoreBoard.DownCheck a, ScoreBoard.DownCheck b)
		{
			bool result = false;
			if (a.twoPtConvAttempt == b.twoPtConvAttempt && a.down == b.down && a.currentLineOfScrimmage == b.currentLineOfScrimmage && a.currentEndOfPlay == b.currentEndOfPlay)
			{
				result = true;
			}
			return result;
		}
	}

	/// <summary>
	/// Cached clock inputs. The completion flag is included so that finishing a game redraws the
	/// clock even when the time is unchanged.
	/// </summary>
	private class ClockCheck
	{
		public bool gameComplete;

		public int seconds;

		public int minutes;

		public ClockCheck()
		{
			this.gameComplete = false;
			this.seconds = -1;
			this.minutes = -1;
		}

		public ClockCheck(bool gameComplete, int seconds, int minutes)
		{
			this.gameComplete = gameComplete;
			this.seconds = seconds;
			this.minutes = minutes;
		}

		public static bool AreEqual(ScoreBoard.ClockCheck a, ScoreBoard.ClockCheck b)
		{
			bool result = false;
			if (a.seconds == b.seconds && a.minutes == b.minutes && a.gameComplete == b.gameComplete)
			{
				result = true;
			}
			return result;
		}
	}
}
