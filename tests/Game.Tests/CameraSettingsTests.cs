using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class CameraSettingsTests : EngineTest
{
    [Fact]
    public void CameraSettingsFileGivesTheCameraItsTuningByNameAndItsViews()
    {
        TextAsset asset = (TextAsset)Resources.Load("CameraSettings");
        CameraSettings settings = (CameraSettings)new XmlSerializer(typeof(CameraSettings)).Deserialize(new StringReader(asset.text));

        Assert.Equal(5f, settings.CameraParams.GetByName("fZoomSpeedPerSecond").FloatValue);
        Assert.Equal(new Vector3(0, 6.4f, 72.2f), settings.CameraParams.GetByName("fieldGoalCameraToFieldOffset").PositionValue);
        Assert.Null(settings.CameraParams.GetByName("fzoomspeedpersecond"));
        Assert.Equal("CAMERA_DEFAULT", settings.CameraViews.Items[0].ID);
        Assert.Equal(20f, settings.CameraViews.Items[0].FovValue);
    }
}
