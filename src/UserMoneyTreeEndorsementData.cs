using System;
using System.Xml.Serialization;

/// <summary>
/// One endorsement deal of the user: its level (0 until first signed), when it expires and when
/// the next daily gold can be collected.
/// </summary>
[Serializable]
[XmlType("UserMoneyTreeEndorsementData")]
public class UserMoneyTreeEndorsementData
{
    [XmlAttribute("EndorsementID")] public string EndorsementID { get; set; }
    [XmlAttribute("EndorsementLevel")] public int EndorsementLevel { get; set; }
    [XmlAttribute("EndorsementExpires")] public DateTime EndorsementExpires { get; set; }
    [XmlAttribute("CollectGoldAfter")] public DateTime CollectGoldAfter { get; set; }

    public bool IsExpired()
    {
        return AppManager.Instance.CurrentDateTime() >= EndorsementExpires;
    }

    /// <summary>
    /// The deal is signed and running.
    /// </summary>
    public bool HasEndorsement()
    {
        return EndorsementLevel > 0 && !IsExpired();
    }

    public bool CanCollect()
    {
        return !IsExpired() && AppManager.Instance.CurrentDateTime() >= CollectGoldAfter;
    }

    /// <summary>
    /// The day's gold (paid by the caller) was collected; the next is due a day from now.
    /// </summary>
    public void OnCollect(int goldCollected)
    {
        CollectGoldAfter = AppManager.Instance.CurrentDateTime().AddDays(1);
    }

    /// <summary>
    /// The deal was signed or raised to a level, running until expires; its first daily gold is
    /// due a day from now.
    /// </summary>
    public void OnUpgrade(int level, DateTime expires)
    {
        EndorsementLevel = level;
        EndorsementExpires = expires;
        CollectGoldAfter = AppManager.Instance.CurrentDateTime().AddDays(1);
    }
}
