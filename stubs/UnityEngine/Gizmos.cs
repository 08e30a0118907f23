// Stand-in for the Unity engine's Gizmos: the editor's scene-view drawing; there is no editor
// here, so nothing is drawn.
namespace UnityEngine
{
    public static class Gizmos
    {
        /// <summary>Draws an icon at the position in the editor's scene view.</summary>
        public static void DrawIcon(Vector3 center, string name) { }

        /// <summary>The color the next gizmos are drawn in.</summary>
        public static Color color { get; set; } = Color.white;

        public static void DrawSphere(Vector3 center, float radius) { }

        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
