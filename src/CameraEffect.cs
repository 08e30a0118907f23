/// <summary>
/// A camera behaviour that changes the camera for a while, such as a shake or a transition.
/// </summary>
public interface CameraEffect : ICameraBehaviour
{
}
