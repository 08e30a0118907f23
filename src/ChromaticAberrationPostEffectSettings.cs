/*
 * Stores one aberration amount for the chromatic aberration effect, copies it onto another
 * settings object and interpolates it between two settings objects after the base class handles
 * its own part.
 */
using UnityEngine;


[ExecuteInEditMode]
[AddComponentMenu("Helios/PostProcess/ChromaticAberrationSettings")]
public class ChromaticAberrationPostEffectSettings : PostEffectSettings
{
    public float aberration;

    public ChromaticAberrationPostEffectSettings() : base()
    {

    }

    public override void Clone(PostEffectSettings other)
    {
        base.Clone(other);

        ChromaticAberrationPostEffectSettings cpSettings = (ChromaticAberrationPostEffectSettings)other;
        cpSettings.aberration = aberration;
    }

    public override System.Type GetPostEffectType()
    {
        return (typeof(ChromaticAberrationPostEffect));
    }

    public override void Blend(PostEffectSettings fromSettings, PostEffectSettings toSettings, float lerpTime)
    {
        base.Blend(fromSettings, toSettings, lerpTime);

        ChromaticAberrationPostEffectSettings from = (ChromaticAberrationPostEffectSettings)fromSettings;
        ChromaticAberrationPostEffectSettings to = (ChromaticAberrationPostEffectSettings)toSettings;

        // Mathf.Lerp clamps lerpTime to 0..1, so going from 0 to 2 at 0.5 gives 1; both arguments
        // must be this settings type or the casts above throw.
        aberration = Mathf.Lerp(from.aberration, to.aberration, lerpTime);          
    }
}
