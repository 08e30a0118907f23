using System;
using System.Xml.Serialization;

/// <summary>
/// The group the user was put in for each A/B test, by test ID.
/// </summary>
[Serializable]
[XmlType("UserABTestGroups")]
public class UserABTestGroups : Serializable<UserABTestGroups>
{
    [XmlElement("Groups")]
    public SerializableDictionary<int, EABTestGroup> Groups = new SerializableDictionary<int, EABTestGroup>();

    /// <summary>
    /// The user's group in the test; None when they were never placed in it.
    /// </summary>
    public EABTestGroup Get(int testID)
    {
        EABTestGroup group;
        Groups.TryGetValue(testID, out group);
        return group;
    }
}
