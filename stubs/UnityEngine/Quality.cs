// Stand-in for the Unity engine's quality and texture settings: they keep what scripts set; nothing
// is drawn, so they change nothing else.
namespace UnityEngine
{
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public enum BlendWeights
    {
        OneBone = 1,
        TwoBones = 2,
        FourBones = 4
    }

    public static class QualitySettings
    {
        /// <summary>The quality level in use, an index into the project's levels (0 the lowest).</summary>
        public static int currentLevel { get; private set; }

        /// <summary>0 uses full-size textures, 1 half size, and so on.</summary>
        public static int masterTextureLimit { get; set; }

        public static BlendWeights blendWeights { get; set; } = BlendWeights.TwoBones;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { currentLevel = index; }
    }

    public class Shader : Object
    {
        /// <summary>The most detailed shader level any shader may use; the engine's default lets all.</summary>
        public static int globalMaximumLOD { get; set; } = int.MaxValue;
    }

    /// <summary>Draws a camera's GUI elements; the stand-in keeps its switch.</summary>
    public class GUILayer : Behaviour
    {
    }
}
