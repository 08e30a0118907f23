/*
 * Holds a lens-dirt texture and its strength on top of the inherited bloom settings, copies both
 * onto another settings object and interpolates the strength between two settings objects.
 */
using UnityEngine;

[AddComponentMenu("Helios/PostProcess/BloomWithLensGlarePostEffectSettings")]
[ExecuteInEditMode]
public class BloomWithLensGlarePostEffectSettings : BloomPostEffectSettings
{
    public Texture2D dirtyTexture;
    [Range(0,2.0f)]
    public float dirtyIntensity;

    public BloomWithLensGlarePostEffectSettings() : base()
    {

    }

    public override void Clone(PostEffectSettings other)
    {
        base.Clone(other);

        // The cast throws if other is not this settings type; values flow from this instance into
        // other, not the reverse.
        BloomWithLensGlarePostEffectSettings bsettings = (BloomWithLensGlarePostEffectSettings)other;

        bsettings.dirtyIntensity = dirtyIntensity;
        bsettings.dirtyTexture = dirtyTexture;
    }

    public override System.Type GetPostEffectType()
    {
        return (typeof(BloomWithLensGlarePostEffect));
    }

    public override void Blend(PostEffectSettings fromSettings, PostEffectSettings toSettings, float lerpTime)
    {
        base.Blend(fromSettings, toSettings, lerpTime);

        BloomWithLensGlarePostEffectSettings from = (BloomWithLensGlarePostEffectSettings)fromSettings;
        BloomWithLensGlarePostEffectSettings to = (BloomWithLensGlarePostEffectSettings)toSettings;

        // Mathf.Lerp clamps lerpTime to 0..1, so going from 0.5 to 1.5 at 0.25 gives 0.75; the
        // texture itself is not interpolated.
        dirtyIntensity = Mathf.Lerp(from.dirtyIntensity, to.dirtyIntensity, lerpTime);        
    }
}
