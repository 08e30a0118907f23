/*
 * Holds a vignette color that can be copied to another settings instance or interpolated between
 * two of them, and names VignettingPostEffect as the effect it configures; the base class
 * registers it with the PostProcessConfiguration.
 */
using System;
using UnityEngine;

[AddComponentMenu("Renneren/PostProcess/VignettingPostEffectSettings")]
[ExecuteInEditMode]
public class VignettingPostEffectSettings : PostEffectSettings
{
    public Color vignetteColor = Color.black;

    public VignettingPostEffectSettings()
        : base()
    {
    }

    public override void Clone(PostEffectSettings other)
    {
        base.Clone(other);
        // The cast throws if other is a different settings type.
        VignettingPostEffectSettings s = (VignettingPostEffectSettings)other;
        s.vignetteColor = vignetteColor;
    }

    public override Type GetPostEffectType()
    {
        return typeof(VignettingPostEffect);
    }

    public override void Blend(PostEffectSettings fromSettings, PostEffectSettings toSettings, float lerpTime)
    {
        base.Blend(fromSettings, toSettings, lerpTime);
        VignettingPostEffectSettings from = (VignettingPostEffectSettings)fromSettings;
        VignettingPostEffectSettings to = (VignettingPostEffectSettings)toSettings;
        // Color.Lerp clamps lerpTime to 0–1, so 0.5 between black and white gives (0.5, 0.5, 0.5,
        // 1).
        vignetteColor = Color.Lerp(from.vignetteColor, to.vignetteColor, lerpTime);
    }
}
