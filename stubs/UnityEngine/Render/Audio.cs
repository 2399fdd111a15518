// Engine stand-in (not Unity): AudioClip, AudioSource (records what it was told to play) and AudioListener; no sound is made.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples;
        public int channels = 1;
        public int frequency = 44100;

        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c.samples = lengthSamples;
            c.channels = channels;
            c.frequency = frequency;
            return c;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float pitch = 1f;
        public float spatialBlend;
        float m_volume = 1f;

        /// <summary>Stand-in record (not Unity API): every clip started by Play or PlayOneShot, in order.</summary>
        public List<AudioClip> played = new List<AudioClip>();

        bool m_playing;
        bool m_paused;
        float m_t0;     // Time.unscaledTime when playback (re)started
        float m_pos;    // clip seconds played before m_t0

        public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }

        float Position { get { return m_pos + (m_playing && !m_paused ? (Time.unscaledTime - m_t0) * Mathf.Abs(pitch) : 0f); } }

        /// <summary>True from Play until Stop, or until a non-looping clip has run its length (audio ignores timeScale).</summary>
        public bool isPlaying { get { return m_playing && !m_paused && clip != null && (loop || Position < clip.length); } }

        public float time
        {
            get { float p = Position; return clip == null ? 0f : (loop && clip.length > 0 ? p % clip.length : Mathf.Min(p, clip.length)); }
            set { m_pos = value; m_t0 = Time.unscaledTime; }
        }

        public void Play()
        {
            if (clip == null) return;
            played.Add(clip);
            m_playing = true;
            m_paused = false;
            m_pos = 0f;
            m_t0 = Time.unscaledTime;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) played.Add(clip); }

        public void Stop() { m_playing = false; m_paused = false; m_pos = 0f; }

        public void Pause()
        {
            if (!m_playing || m_paused) return;
            m_pos = Position;
            m_paused = true;
        }

        public void UnPause()
        {
            if (!m_paused) return;
            m_paused = false;
            m_t0 = Time.unscaledTime;
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
