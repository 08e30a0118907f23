using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A set of post effect settings: each PostEffectSettings on the same object joins it when it
/// wakes and leaves it when it is destroyed.
/// </summary>
public class PostProcessConfiguration : MonoBehaviour
{
    public void AddSettings( PostEffectSettings settings )
    {
        if ( !mSettings.Contains( settings ) )
        {
            mSettings.Add( settings );
        }
    }

    public void RemoveSettings( PostEffectSettings settings )
    {
        mSettings.Remove( settings );
    }

    // Data
    private readonly List<PostEffectSettings> mSettings = new List<PostEffectSettings>();
}
