using System.Xml.Serialization;

/// <summary>
/// The camera views, in the order the camera tool shows them.
/// </summary>
[System.Serializable]
public class CameraViews
{
    [XmlElement("CameraView")]
    public CameraView[] Items;
}
