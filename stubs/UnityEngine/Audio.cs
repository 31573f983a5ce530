// Part of the stand-in for the Unity engine: AudioClip, AudioSource and AudioListener as state (no sound).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        [SerializeField] float m_Length;
        public float length { get { return m_Length; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    // time advances by Time.deltaTime * pitch while playing on an active, enabled source; a clip of known
    // length stops at its end (or wraps when loop).
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        [System.NonSerialized] bool playing;
        [System.NonSerialized] float position;

        public bool isPlaying { get { return playing; } }
        public float time { get { return position; } set { position = value; } }

        public void Play() { playing = true; position = 0f; }
        public void Stop() { playing = false; position = 0f; }

        internal void Advance(float dt)
        {
            if (!isPlaying) return;
            position += dt * pitch;
            float length = clip == null ? 0f : clip.length;
            if (length <= 0f || position < length) return;
            if (loop) position %= length; else Stop();
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
