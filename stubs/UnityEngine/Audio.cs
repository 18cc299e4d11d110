// Stand-in for the Unity engine: audio (AudioClip, AudioSource, AudioListener); a source prints what the speakers would play.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float m_Length;

        AudioClip()
        {
        }

        public float length => m_Length;

        /// <summary>A silent clip of the given length in seconds.</summary>
        public static AudioClip Create(string name, float lengthSeconds) => new AudioClip { name = name, m_Length = lengthSeconds };
    }

    /// <summary>While AudioListener.volume is above 0, prints "[audio] play NAME" when it starts sounding (after any delay) and "[audio] stop NAME" when stopped while sounding
    /// (Stop, a new Play, disabling, deactivating or destroying). A non-looping source ends by itself, silently, after clip.length.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        /// <summary>Plays the clip whenever the source becomes active and enabled.</summary>
        public bool playOnAwake = true;

        bool playing;
        bool sounding;
        double startAt;
        double endAt;
        AudioClip playingClip;

        /// <summary>True from Play/PlayDelayed (delay included) until it stops or ends.</summary>
        public bool isPlaying => playing;

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            Stop();
            if (clip == null || !isActiveAndEnabled) return;
            playing = true;
            playingClip = clip;
            startAt = Host.Now + delay;
            if (delay <= 0f) Begin();
        }

        public void Stop()
        {
            if (sounding && AudioListener.volume > 0f) Host.Print("[audio] stop " + playingClip.name);
            playing = false;
            sounding = false;
        }

        void Begin()
        {
            sounding = true;
            endAt = startAt + playingClip.length;
            if (AudioListener.volume > 0f) Host.Print("[audio] play " + playingClip.name);
        }

        internal void Tick()
        {
            if (!playing) return;
            if (!sounding)
            {
                if (Host.Now < startAt - 1e-6) return;
                Begin();
            }
            if (!loop && Host.Now >= endAt - 1e-6)
            {
                playing = false;
                sounding = false;
            }
        }

        void OnEnable()
        {
            if (playOnAwake) Play();
        }

        void OnDisable() => Stop();
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
