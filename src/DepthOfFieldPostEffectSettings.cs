using System;
using UnityEngine;

/// <summary>
/// Settings of the depth of field post effect: what lies at the focus distance is sharp, and the
/// blur spreads from there between the near and far planes.
/// </summary>
[ExecuteInEditMode]
public class DepthOfFieldPostEffectSettings : PostEffectSettings
{
    public float blurSpread = 0.2f;
    public float focusDistance = 10f;
    public float nearPlane = 0f;
    public float farPlane = 1600f;

    public override Type GetPostEffectType()
    {
        return typeof(DepthOfFieldPostEffect);
    }
}
