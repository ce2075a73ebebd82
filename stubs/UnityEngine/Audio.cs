// Stand-in for Unity's UnityEngine: sound, silent. A clip has a length; a source "plays" for that long in unscaled
// game time, and a disabled or inactive source plays nothing.
using System;

namespace UnityEngine
{
    /// <summary>A silent placeholder clip; the host makes them by name and length.</summary>
    public sealed class AudioClip : Object
    {
        AudioClip() { }
        public float length { get; private set; }
        public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        [NonSerialized] double m_start = -1, m_oneShotEnd;
        [NonSerialized] float m_pendingTime;

        static double Now => Engine.s_unscaledTime;
        bool ClipPlaying => m_start >= 0 && clip != null && (loop || Now - m_start < clip.length);

        public bool isPlaying => isActiveAndEnabled && (ClipPlaying || Now < m_oneShotEnd);

        /// <summary>Seconds into the clip that Play started.</summary>
        public float time
        {
            get => ClipPlaying ? (float)((Now - m_start) % Math.Max(clip.length, 1e-6f)) : m_pendingTime;
            set { if (ClipPlaying) m_start = Now - value; else m_pendingTime = value; }
        }

        public void Play()
        {
            if (!isActiveAndEnabled) return;
            m_start = Now - m_pendingTime;
            m_pendingTime = 0;
        }

        public void Stop() { m_start = -1; m_oneShotEnd = 0; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (isActiveAndEnabled && clip != null) m_oneShotEnd = Math.Max(m_oneShotEnd, Now + clip.length);
        }

        /// <summary>Playing stops when the source is disabled or deactivated; playOnAwake starts it again when enabled.</summary>
        internal override void OnLiveChanged(bool live)
        {
            if (!live) Stop();
            else if (playOnAwake && clip != null) Play();
        }
    }
}
