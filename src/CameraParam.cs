using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A named camera tuning value: a number or a position, as the name calls for.
/// </summary>
[System.Serializable]
public class CameraParam
{
    [XmlAttribute("Name")]
    public string Name;

    public float FloatValue;

    public Vector3 PositionValue;
}
