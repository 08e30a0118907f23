using System.Xml.Serialization;

/// <summary>
/// The camera manager's tuning values by name.
/// </summary>
[System.Serializable]
public class CameraParams
{
    [XmlElement("CameraParam")]
    public CameraParam[] Items;

    /// <summary>
    /// The value with the name (ordinal, case-sensitive), or null when there is none.
    /// </summary>
    public CameraParam GetByName(string name)
    {
        foreach (CameraParam param in Items)
        {
            if (param.Name == name)
            {
                return param;
            }
        }
        return null;
    }
}
