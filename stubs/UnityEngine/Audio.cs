// Stand-in for the Unity engine's audio: clips, sources, filters and the listener keep their state
// and sound nothing. A source plays from Play until its clip's length has passed in real time (at
// its pitch), or until Stop; a looping source plays on.
namespace UnityEngine
{
    public enum AudioType
    {
    }

    public enum AudioRolloffMode
    {
        Linear = 1
    }

    /// <summary>A clip's length comes from its asset data; a missing clip is a silent one of length 0.</summary>
    public class AudioClip : Object
    {
        [SerializeField]
        float m_Length;

        public float length { get { return m_Length; } }
    }

    public class AudioSource : Behaviour
    {
        float _volume = 1f;
        bool playing;
        float startedAt;

        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool bypassEffects { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public AudioRolloffMode rolloffMode { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public float panLevel { get; set; } = 1f;
        public float spread { get; set; }

        public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }

        /// <summary>True from Play (or a PlayDelayed call) until the clip has run out or Stop.</summary>
        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null)
                    return false;
                float played = (Time.realtimeSinceStartup - startedAt) * Mathf.Abs(pitch);
                return loop || played < clip.length;
            }
        }

        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float delay)
        {
            playing = true;
            startedAt = Time.realtimeSinceStartup + delay;
        }

        public void Stop() { playing = false; }
    }

    public class AudioListener : Behaviour
    {
        /// <summary>The volume of everything heard, 0 to 1.</summary>
        public static float volume { get; set; } = 1f;
    }

    public class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency { get; set; } = 5000f;
        public float lowpassResonaceQ { get; set; } = 1f;
    }

    public class AudioHighPassFilter : Behaviour
    {
        public float cutoffFrequency { get; set; } = 5000f;
        public float highpassResonaceQ { get; set; } = 1f;
    }
}
