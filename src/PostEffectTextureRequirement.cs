using UnityEngine;

/// <summary>
/// Describes one buffer an effect reads: its size, the pass that fills it and its texture format.
/// </summary>
public class PostEffectTextureRequirement
{
    internal int SizeX = 0;
    internal int SizeY = 0;
    internal int PassIndex = 0;
    internal bool IsFinal = false;
    internal RenderTextureFormat EffectTextureFormat;

    /// <summary>
    /// Constructor for requiremnts - basically its a buffer read by the effect
    /// </summary>
    /// <param name="width">Width of the texture - -1 to use input width</param>
    /// <param name="height">Height of the texture - -1 to use input height</param>
    /// <param name="passIndex">target pass index in 'Render'</param>
    /// <param name="isFinal">If this requirement should be used for rendering final image</param>
    /// <param name="format">Format of the texture to create</param>
    public PostEffectTextureRequirement(int width, int height, int passIndex, bool isFinal, RenderTextureFormat format)
    {
        this.SizeX = width;
        this.SizeY = height;
        this.PassIndex = passIndex;
        this.IsFinal = isFinal;
        this.EffectTextureFormat = format;
    }

    internal int Tag()
    {
        // Packs width into the bits above the low 12 and adds height, e.g. 640x480 gives 2621920;
        // heights of 4096 or more, or the -1 input size, make different sizes share a tag.
        return (this.SizeX << 12) + this.SizeY;
    }
}
