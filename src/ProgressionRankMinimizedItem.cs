/*
 * Shows a compact division entry: the division name in upper case and one of seven icon objects
 * chosen by RankID.
 */
using UnityEngine;

public class ProgressionRankMinimizedItem : MonoBehaviour {

    #region Member Variables
    public UILabel NameLabel;
    public GameObject RookieIcon;
    public GameObject SemiProIcon;
    public GameObject ProIcon;
    public GameObject AllStarIcon;
    public GameObject MVPIcon;
    public GameObject HallOfFameIcon;
    public GameObject LegendsIcon;
    #endregion

    #region Public Methods
    public void Set(ProgressionDivision pd) {

        if (NameLabel != null) {
            NameLabel.text = Zenmetor.Localization.Strings.GetString(pd.Name).ToUpper();
        }

        // RankIDs 0 through 5 each map to their own icon, and any RankID of 6 or more shows the
        // last one. A negative RankID matches no icon, so all of them are hidden.
        if (RookieIcon != null) {
            RookieIcon.SetActive(pd.RankID == 0);
        }
        if (SemiProIcon != null) {
            SemiProIcon.SetActive(pd.RankID == 1);
        }
        if (ProIcon != null) {
            ProIcon.SetActive(pd.RankID == 2);
        }
        if (AllStarIcon != null) {
            AllStarIcon.SetActive(pd.RankID == 3);
        }
        if (MVPIcon != null) {
            MVPIcon.SetActive(pd.RankID == 4);
        }
        if (HallOfFameIcon != null) {
            HallOfFameIcon.SetActive(pd.RankID == 5);
        }
        if (LegendsIcon != null) {
            LegendsIcon.SetActive(pd.RankID >= 6);
        }
    }
    #endregion
}
