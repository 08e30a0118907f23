/*
 * Fills the blitz matchup dialog with both team names, helmets, localized captions and each side's
 * total gold and cash winnings. Setup does all of the filling and hooks the caller's action to the
 * close event, so OKAction only has to call Close.
 */
using UnityEngine;
using Zenmetor.Localization;

public class DialogBlitzMatchup : UIDialog
{
    public UILabel Team1NameLabel;
    public UILabel Team2NameLabel;
    public UILabel VsLabel;
    public UILabel OKLabel;
    public UILabel GoldDescriptionLabel;
    public UILabel CashDescriptionLabel;
    public UILabel MatchUpTitleLabel;
    public UILabel Team1HardWinningsLabel;
    public UILabel Team1SoftWinningsLabel;
    public UILabel Team2HardWinningsLabel;
    public UILabel Team2SoftWinningsLabel;
    public GameObject MyHelmet;
    public GameObject OpponentHelmet;

    public void Setup(TeamData yourTeam, TeamData opposingTeam, string teamName1, UniformData uniformData1, string teamName2, UniformData uniformData2, System.Action _okAction)
    {
        // The caller's action is attached to the close event instead of being called here, so it
        // runs once the dialog closes.
        OnClose += _okAction;

        // Each label and helmet is checked for null, so any of them can be left unassigned and
        // that part is skipped.
        if (Team1NameLabel != null)
        {
            Team1NameLabel.text = teamName1;
        }

        if (Team2NameLabel != null)
        {
            Team2NameLabel.text = teamName2;
        }

        if (VsLabel != null)
        {
            VsLabel.text = Strings.GetString("VS.");
        }

        if(OKLabel != null)
        {
            OKLabel.text = Strings.GetString("OK");
        }

        if(MatchUpTitleLabel != null)
        {
            MatchUpTitleLabel.text = Strings.GetString("Total Winnings");
        }

        if(GoldDescriptionLabel != null)
        {
            GoldDescriptionLabel.text = Strings.GetString("Total Gold Winnings");
        }

        if(CashDescriptionLabel != null)
        {
            CashDescriptionLabel.text = Strings.GetString("Total Cash Winnings");
        }

        // Team 1's hard and soft totals come from the local user's saved data, while team 2's come
        // from the opposingTeam argument.
        if(Team1HardWinningsLabel != null)
        {
            Team1HardWinningsLabel.text = AppManager.Instance.UserData.MiscUserData.TotalBlitzWinnings.ToString();
        }
        if (Team1SoftWinningsLabel != null)
        {
            Team1SoftWinningsLabel.text = AppManager.Instance.UserData.MiscUserData.TotalBlitzSoftWinnings.ToString();
        }
        if (Team2HardWinningsLabel != null)
        {
            Team2HardWinningsLabel.text = opposingTeam.HardBlitzWinnings.ToString();
        }
        if (Team2SoftWinningsLabel != null)
        {
            Team2SoftWinningsLabel.text = opposingTeam.SoftBlitzWinnings.ToString();
        }

        // Each helmet is drawn by the TeamLogoItem on its object, using that team's uniform and
        // name; an object without that component is left unchanged.
        if (MyHelmet != null)
        {
            TeamLogoItem myHelmet = MyHelmet.GetComponent<TeamLogoItem>();
            if (myHelmet != null)
            {
                myHelmet.Set(uniformData1, teamName1);
            }
        }

        if (OpponentHelmet != null)
        {
            TeamLogoItem opponentHelmet = OpponentHelmet.GetComponent<TeamLogoItem>();
            if (opponentHelmet != null)
            {
                opponentHelmet.Set(uniformData2, teamName2);
            }
        }
    }


    //called when OK button is clicked
    public void OKAction()
    {
        Close();
    }
}
