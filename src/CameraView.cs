using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A camera pose that the camera tool can move to: its ID (also the key of its button's label),
/// position, rotation (Euler angles) and field of view.
/// </summary>
[System.Serializable]
public class CameraView
{
    [XmlAttribute("ID")]
    public string ID;

    public Vector3 PositionValue;

    public Vector3 RotationValue;

    public float FovValue;
}
