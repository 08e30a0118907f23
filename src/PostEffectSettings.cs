using System;
using UnityEngine;

/// <summary>
/// Base class for any PostEffectSettings
/// Post settings are used when actual post process processor is 'configured'
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(PostProcessConfiguration))]
public abstract class PostEffectSettings : MonoBehaviour
{
    public abstract Type GetPostEffectType();

    /// <summary>
    /// Removing settings from target PostProcessConfiguration after destroy
    /// </summary>
    private void OnDestroy()
    {
        // RequireComponent keeps the configuration on this object, so the settings always
        // unregister from the one they joined in Awake.
        PostProcessConfiguration configuration = GetComponent<PostProcessConfiguration>(); ;
        configuration.RemoveSettings(this);
    }

    /// <summary>
    /// Adds the settings to target post process configuration on creation
    /// </summary>
    private void Awake()
    {
        PostProcessConfiguration configuration = GetComponent<PostProcessConfiguration>();
        configuration.AddSettings(this);
    }

    /// <summary>
    /// Empty message handler to allow inspector show enabled checkbox
    /// </summary>
    private void OnEnable()
    {
    }

    /// <summary>
    /// Virtual so base values can be copied first
    /// </summary>
    public virtual void Clone(PostEffectSettings other)
    {
        // Only copies the enabled flag; derived classes add their own fields after calling this.
        other.enabled = this.enabled;
    }

    /// <summary>
    /// Combines two settings
    /// </summary>
    public virtual void Blend(PostEffectSettings fromSett, PostEffectSettings toSett, float lerpTime)
    {
        // Stays enabled while either end is enabled, so an effect fading in or out keeps running
        // for the whole blend.
        this.enabled = fromSett.enabled || toSett.enabled;
    }
}
