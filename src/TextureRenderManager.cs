using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Composes a uniform texture: coloured (and optionally textured) overlay layers, a player number
/// and a letter, each with a colour and an outline colour. Its camera renders the composition into
/// the texture it is handed.
/// </summary>
public class TextureRenderManager : MonoBehaviour
{
    /// <summary>
    /// Starts a new composition: clears the layers, number and letter, and finds the camera.
    /// </summary>
    public void Init()
    {
        mRenderCamera = GetComponentInChildren<Camera>();
        mOverlayColors.Clear();
        mOverlayTextures.Clear();
        mPlayerNumber = string.Empty;
        mPlayerLetter = string.Empty;
    }

    public void SetOverlayColor( int layer, Color32 color )
    {
        mOverlayColors[layer] = color;
    }

    public void SetOverlayTexture( int layer, Texture texture )
    {
        mOverlayTextures[layer] = texture;
    }

    public void SetPlayerNumber( string number )
    {
        mPlayerNumber = number;
    }

    public void SetNumberColor( Color32 color, Color32 outlineColor )
    {
        mNumberColor = color;
        mNumberOutlineColor = outlineColor;
    }

    public void SetPlayerLetter( string letter )
    {
        mPlayerLetter = letter;
    }

    public void SetLetterColor( Color32 color, Color32 outlineColor )
    {
        mLetterColor = color;
        mLetterOutlineColor = outlineColor;
    }

    /// <summary>
    /// Renders the composition into the target texture.
    /// </summary>
    public void GetCombinedTexture( RenderTexture target )
    {
        if ( mRenderCamera != null )
        {
            mRenderCamera.targetTexture = target;
            mRenderCamera.Render();
            mRenderCamera.targetTexture = null;
        }
    }

    // Data
    private Camera mRenderCamera;
    private readonly Dictionary<int, Color32> mOverlayColors = new Dictionary<int, Color32>();
    private readonly Dictionary<int, Texture> mOverlayTextures = new Dictionary<int, Texture>();
    private string mPlayerNumber = string.Empty;
    private string mPlayerLetter = string.Empty;
    private Color32 mNumberColor;
    private Color32 mNumberOutlineColor;
    private Color32 mLetterColor;
    private Color32 mLetterOutlineColor;
}
