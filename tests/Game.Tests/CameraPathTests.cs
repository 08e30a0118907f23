/*
 * Checks camera helpers: mirroring of a shipped camera path's control points, a timed
 * CameraTransition, a CameraShake and blending of vignetting post-effect settings. Effects are
 * advanced by stepping engine time with EngineHost.Step and then calling Update, so each assertion
 * reads state at a known elapsed time.
 */
using UnityEngine;
using Xunit;

public class CameraPathTests : ProgramTest
{
    /// <summary>The camera path the example ships for the pre-game flyover.</summary>
    static GameObject Flyover()
    {
        return (GameObject)Resources.Load("Prefabs/CameraPaths/PreGameFlyover");
    }

    [Fact]
    public void MovingAControlPointMirrorsTheOtherOneAcrossItsPathPoint()
    {
        GameObject path = (GameObject)Object.Instantiate(Flyover());
        Transform point = path.transform.Find("Points/Point");
        point.Find("Prev").position = new Vector3(-3, 4, 0);

        // The mirroring is expected when the moved control point's OnDrawGizmosSelected runs.
        point.Find("Prev").gameObject.SendMessage("OnDrawGizmosSelected");

        // The opposite control point is expected at the reflection of Prev through the path point;
        // the expectation takes that point at the origin, so (-3, 4, 0) gives (3, -4, 0).
        Assert.Equal(new Vector3(3, -4, 0), point.Find("Next").position);
    }

    [Fact]
    public void CameraTransitionMovesTheCameraToTheViewWithinOneSecondAndSnapsToItWhenDone()
    {
        Camera camera = new GameObject("Camera").AddComponent<Camera>();
        CameraEffect transition = new CameraTransition(camera)
        {
            TargetView = new CameraView { ID = "VIEW", PositionValue = new Vector3(0, 10, -20), RotationValue = new Vector3(30, 0, 0), FovValue = 30 }
        };

        transition.Apply();
        EngineHost.Step(0.5f);
        transition.Update();
        // Half a second into a one-second move from the new camera's origin to (0, 10, -20) gives
        // the midpoint (0, 5, -10); 45 is halfway between a starting field of view of 60 and the
        // target 30.
        Assert.Equal(new Vector3(0, 5, -10), camera.transform.position);
        Assert.Equal(45f, camera.fieldOfView);
        // 2.1 seconds in all is past the transition's end, so it must be inactive and exactly at
        // the target view.
        EngineHost.Step(1.6f);
        transition.Update();

        Assert.False(((CameraTransition)transition).IsActive());
        Assert.Equal(new Vector3(0, 10, -20), camera.transform.position);
        Assert.Equal(Quaternion.Euler(30, 0, 0), camera.transform.rotation);
    }

    [Fact]
    public void CameraShakeSwingsTheCameraAndPutsItsRotationBack()
    {
        Camera camera = new GameObject("Camera").AddComponent<Camera>();
        camera.transform.rotation = Quaternion.Euler(35, 0, 0);
        CameraShake shake = new CameraShake(camera) { ShakeTime = 0.3f, ShakeFreq = 50f, ShakeAmpl = 2f };

        shake.Apply();
        EngineHost.Step(0.1f);
        shake.Update();
        Assert.NotEqual(Quaternion.Euler(35, 0, 0), camera.transform.rotation);
        // 0.4 seconds in all exceeds the 0.3-second ShakeTime, so the shake must have ended and
        // restored the 35-degree pitch.
        EngineHost.Step(0.3f);
        shake.Update();

        Assert.False(shake.IsActive());
        Assert.Equal(Quaternion.Euler(35, 0, 0), camera.transform.rotation);
    }

    [Fact]
    public void PostEffectSettingsBlendIntoTheirOwnValuesAndStayOnWhileEitherEndIsOn()
    {
        GameObject config = new GameObject("PostProcess");
        VignettingPostEffectSettings current = config.AddComponent<VignettingPostEffectSettings>();
        VignettingPostEffectSettings from = new GameObject("From").AddComponent<VignettingPostEffectSettings>();
        VignettingPostEffectSettings to = new GameObject("To").AddComponent<VignettingPostEffectSettings>();
        to.vignetteColor = Color.white;
        from.enabled = false;
        current.enabled = false;

        // At t = 0.5 the colour lands halfway to white, and the result is enabled because the to
        // end is enabled even though current and from are not.
        current.Blend(from, to, 0.5f);

        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), current.vignetteColor);
        Assert.True(current.enabled);
    }
}
