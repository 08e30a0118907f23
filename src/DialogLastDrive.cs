using UnityEngine;
using Zenmetor.Localization;
using Helpers;

/// <summary>
/// The log of the drive to show (the current turn's, else the last turn's): which team had the
/// ball, the score it left, and one row for each play with its down, distance and spot.
/// Rows are made from the row prefab, whose first label takes the text.
/// </summary>
public class DialogLastDrive : UIDialog
{
    public UILabel TitleLabel;
    public UILabel ScoreLabel;
    public UIVTable Table;
    public GameObject PlayRowPrefab;

    /// <summary>
    /// With no drive to show, the title says so and the table stays empty.
    /// </summary>
    public void Initialize(GameData activeGame)
    {
        DriveRecapLogEntry drive = activeGame.GetDriveRecapLogEntryToDisplay(false);
        if (Table != null)
        {
            Table.Clear();
        }
        if (drive == null)
        {
            ScreenUtil.SafeSetText(TitleLabel, Strings.GetString("No Drive Yet"));
            ScreenUtil.SafeSetText(ScoreLabel, string.Empty);
            return;
        }

        ScreenUtil.SafeSetText(TitleLabel, string.Format(Strings.GetString("{0} Drive"), drive.OffenseTeamName));
        ScreenUtil.SafeSetText(ScoreLabel, string.Format(Strings.GetString("{0} {1} - {2} {3}"),
                                                         drive.OffenseTeamName, drive.OffenseOutgoingScore,
                                                         drive.DefenseTeamName, drive.DefenseOutgoingScore));
        if (Table == null || PlayRowPrefab == null)
        {
            return;
        }
        for (int i = 0; i < drive.Plays.Count; i++)
        {
            DriveRecapLogEntry.PlayLogEntry play = drive.Plays[i];
            // The scoreboard texts are reused for the play's situation.
            ScoreboardData situation = new ScoreboardData();
            situation.iDown = play.iDown;
            situation.iToGo = play.iToGo;
            situation.iStatisticalSpotLineOfScrimmage = play.iStatisticalSpotLineOfScrimmage;
            situation.iStatisticalSpotFirstDownMarker = play.iStatisticalSpotLineOfScrimmage + play.iToGo;

            GameObject row = (GameObject)Instantiate(PlayRowPrefab);
            Table.AddItem(row, i.ToString());
            UILabel label = row.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = string.Format(Strings.GetString("{0}, {1}"), StringUtils.GetDownAndDistanceString(situation), StringUtils.GetBallOnTextString(situation));
            }
            SetForwardEventsTarget(row, Table.gameObject);
        }
    }

    public void CloseAction()
    {
        Close();
    }
}
