using System.Xml.Serialization;

/// <summary>
/// The camera settings (Resources/CameraSettings.xml): the camera manager's tuning values and the
/// camera tool's views.
/// </summary>
[System.Serializable]
[XmlRoot("CameraSettings")]
public class CameraSettings
{
    public CameraParams CameraParams;

    public CameraViews CameraViews;
}
