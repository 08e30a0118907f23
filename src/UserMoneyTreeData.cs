using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The user's investments, saved as the "UserMoneyTreeData" attribute: the stadium, the
/// endorsement deals, and from when endorsements can be signed (set when the user gets a stadium).
/// </summary>
[Serializable]
[XmlType("UserMoneyTreeData")]
public class UserMoneyTreeData : Serializable<UserMoneyTreeData>
{
    [XmlElement("Stadium")]
    public UserMoneyTreeStadiumData UserMoneyTreeStadiumData = new UserMoneyTreeStadiumData();

    [XmlElement("Endorsement")]
    public List<UserMoneyTreeEndorsementData> Endorsements = new List<UserMoneyTreeEndorsementData>();

    [XmlAttribute("EndorsementsAvailableAfter")]
    public DateTime EndorsementsAvailableAfter { get; set; }

    /// <summary>
    /// Endorsements open once the user has a stadium and the time set at its acquisition passed.
    /// </summary>
    public bool IsEndorsementAvailable()
    {
        return UserMoneyTreeStadiumData.HasStadium() && AppManager.Instance.CurrentDateTime() >= EndorsementsAvailableAfter;
    }

    public UserMoneyTreeEndorsementData GetUserMoneyTreeEndorsementDataByID(string endorsementID)
    {
        return Endorsements.Find(item => item.EndorsementID == endorsementID);
    }

    /// <summary>
    /// Starts an unsigned (level 0) deal record for that endorsement.
    /// </summary>
    public void AddUserMoneyTreeEndorsementData(string endorsementID)
    {
        Endorsements.Add(new UserMoneyTreeEndorsementData { EndorsementID = endorsementID });
    }
}
