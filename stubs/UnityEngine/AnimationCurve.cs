// Stand-in for the Unity engine's AnimationCurve: keys with tangents, evaluated as the engine's
// cubic Hermite curve and clamped at both ends.
namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
    }

    [System.Serializable]
    public class AnimationCurve
    {
        /// <summary>
        /// The array is kept as given, not copied: in Unity the constructor and the keys property
        /// copy the keys, so here changing an element changes the curve itself.
        /// </summary>
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

        public AnimationCurve() : this(new Keyframe[0]) { }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
                return 0f;
            if (time <= keys[0].time)
                return keys[0].value;
            Keyframe last = keys[keys.Length - 1];
            if (time >= last.time)
                return last.value;
            int i = 0;
            while (time > keys[i + 1].time)
                i++;
            Keyframe a = keys[i], b = keys[i + 1];
            float span = b.time - a.time;
            float t = (time - a.time) / span;
            float t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * span * a.outTangent
                + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * span * b.inTangent;
        }
    }
}
