using UnityEngine;

/// <summary>
/// The offense's call for one snap: formation, play type and its route or run direction, the
/// runner or receivers, the pass targets, and the texts and players shown after the play.
/// </summary>
public class OffensivePlay
{
    public EOffensivePlayType offensivePlayType;
    public EOffensiveFormation offensiveFormation;
    public ERunType runType;
    public EQuickPassType quickPassType;
    public EMediumPassType mediumPassType;
    public EDeepPassType deepPassType;
    public bool bQBTakingAKnee;

    public EOnFieldOffensivePosition offensivePositionRunnerOrReceiver = EOnFieldOffensivePosition.None;
    public EOnFieldOffensivePosition offensivePositionSecondaryReceiver = EOnFieldOffensivePosition.None;
    public EOnFieldOffensivePosition offensivePositionThirdReceiver = EOnFieldOffensivePosition.None;
    public EOnFieldOffensivePosition offensivePositionFourthReceiver = EOnFieldOffensivePosition.None;
    public EOnFieldOffensivePosition offensivePositionFifthReceiver = EOnFieldOffensivePosition.None;

    /// <summary>
    /// Where the pass is aimed. A z of 99 or more means it has not been set for this play, which
    /// is how a new play starts.
    /// </summary>
    public Vector3 v3PassTarget = new Vector3(0f, 0f, 100f);
    public Vector3 v3SecondaryPassTarget = new Vector3(0f, 0f, 100f);

    public string plabelPostPlayDescription;
    public string plabelPostPlayEndOfQuarter;
    public string plabelPostPlayRatingNote;
    public string plabelPostPlayRatingUpgradeNote;

    public EPlayerPosition playerPos1ForPostPlayDisplay = EPlayerPosition.None;
    public EPlayerPosition playerPos2ForPostPlayDisplay = EPlayerPosition.None;
    public string strPlayerID1ForPostPlayDisplay;
    public string strPlayerID2ForPostPlayDisplay;
}
