/// <summary>
/// Something that drives a camera: Apply starts it, and Update moves the camera each frame.
/// </summary>
public interface ICameraBehaviour
{
    void Apply();
    void Update();
}
