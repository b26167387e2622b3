// Stand-in for the Unity engine: sound as a silent device. Sources keep their state and their
// playback time runs with game time; nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private int itsSamples;
        private int itsFrequency;

        /// <summary>
        /// The channels and stream arguments are dropped in this stub, while Unity keeps the
        /// channel count on the clip.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, itsSamples = lengthSamples, itsFrequency = frequency };
        }

        public int samples
        {
            get { return itsSamples; }
        }

        public int frequency
        {
            get { return itsFrequency; }
        }

        public float length
        {
            get { return itsFrequency > 0 ? (float)itsSamples / itsFrequency : 0; }
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;

        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        private static readonly List<AudioSource> itsSources = new List<AudioSource>();

        public AudioClip clip;
        public float volume = 1;
        public float spatialBlend;
        public bool loop;
        public bool playOnAwake;
        private bool itsPlaying;
        private double itsPosition;

        public bool isPlaying
        {
            get { return itsPlaying; }
        }

        // The playback position in samples; a looping source wraps round to the start.
        public int timeSamples
        {
            get { return clip != null ? (int)(itsPosition * clip.frequency) : 0; }
        }

        public void Play()
        {
            itsPlaying = clip != null;
            itsPosition = 0;
        }

        public void Stop()
        {
            itsPlaying = false;
            itsPosition = 0;
        }

        /// <summary>
        /// This does nothing in this stub, while Unity plays the clip once through this source,
        /// scaled by volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }

        /// <summary>
        /// No object is made here, while Unity creates a temporary object with its own AudioSource
        /// that plays the clip at the position and then removes itself.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
        }

        internal override void Attached()
        {
            itsSources.Add(this);
            if (playOnAwake && gameObject.activeInHierarchy)
                Play();
        }

        internal override void Detached()
        {
            itsSources.Remove(this);
        }

        internal override void Cloned(System.Func<Object, Object> remap)
        {
            itsPlaying = false;
            itsPosition = 0;
        }

        internal static void FrameStep()
        {
            itsSources.RemoveAll(s => !s.IsAlive);
            foreach (AudioSource s in itsSources)
            {
                if (!s.itsPlaying || AudioListener.pause || s.clip == null)
                    continue;
                s.itsPosition += Engine.itsDeltaTime;
                float length = s.clip.length;
                if (s.itsPosition >= length)
                {
                    if (s.loop && length > 0)
                        s.itsPosition %= length;
                    else
                        s.Stop();
                }
            }
        }
    }
}
