/*
 * Builds a flat Bounds covering what an orthographic camera sees, centred on the camera's x and y
 * at z 0 and with zero depth. A perspective camera gets a logged message and a default, empty
 * Bounds instead.
 */
using UnityEngine;

public static class CameraExtensions
{
    public static Bounds OrthographicBounds(this Camera camera)
    {
        if (!camera.orthographic) {
            Debug.Log(string.Format("The camera {0} is not Orthographic!", camera.name), camera);
            return new Bounds();
        }

        var cameraTransform = camera.transform;
        var cameraHeight = camera.orthographicSize * 2;
        // The width is the height times the screen aspect ratio: an orthographicSize of 5 on a
        // 1920×1080 screen gives a height of 10 and a width of about 17.78.
        var bounds = new Bounds(new Vector3(cameraTransform.position.x,
                                            cameraTransform.position.y,
                                            0f),
                                new Vector3(cameraHeight * Screen.width / Screen.height,
                                            cameraHeight,
                                            0f));
        return bounds;
    }
}
