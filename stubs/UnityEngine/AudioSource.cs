// Stand-in for Unity's AudioSource (UnityEngine can't be had here): plays are recorded in Host.SoundsPlayed.
namespace UnityEngine
{
    /// <summary>Nothing is heard: each play of a clip at a volume above 0 adds the clip's name to Host.SoundsPlayed.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool m_Playing;

        /// <summary>True from Play (with a clip) until Stop.</summary>
        public bool isPlaying
        {
            get { return m_Playing; }
        }

        /// <summary>Plays clip; a disabled source or one on an inactive object does not play.</summary>
        public void Play()
        {
            if (CanPlay)
            {
                m_Playing = clip != null;
                Record(clip, 1f);
            }
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (CanPlay)
            {
                Record(clip, volumeScale);
            }
        }

        bool CanPlay
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }

        static void Record(AudioClip clip, float volume)
        {
            if (clip != null && volume > 0f)
            {
                Host.SoundsPlayed.Add(clip.name);
            }
        }
    }
}
