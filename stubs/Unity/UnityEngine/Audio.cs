// Stand-in for Unity's audio: nothing is heard. An AudioSource records its clip, volume and what it
// was asked to play; it counts as playing for its clip's length (in unscaled time) or while looping.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; set; }
        public int frequency => 44100;
    }

    public class AudioSource : Behaviour
    {
        private double m_StartedAt = double.NegativeInfinity;
        private bool m_Playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public float time => m_Playing ? (float)(Time.unscaledTimeAsDouble - m_StartedAt) : 0;

        /// <summary>The clips this source was asked to play, in order (one-shots included).</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public bool isPlaying =>
            m_Playing && enabled && gameObject.activeInHierarchy && (loop || (clip != null && Time.unscaledTimeAsDouble - m_StartedAt < clip.length));

        public void Play()
        {
            m_Playing = true;
            m_StartedAt = Time.unscaledTimeAsDouble;
            played.Add(clip);
        }

        public void Play(ulong delay) => Play();
        public void Stop() => m_Playing = false;
    }
}
