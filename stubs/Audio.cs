// Stand-in for the Unity engine: audio (AudioClip, AudioSource). No sound is made: a source keeps its
// settings and whether it is playing (Play and PlayOneShot start it, Stop stops it).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        // Seconds; the art placeholders carry no samples, so theirs is 0.
        public float length { get; private set; }
    }

    public sealed class AudioSource : Behaviour
    {
        private bool m_Playing;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        public bool mute { get; set; }

        public float minDistance { get; set; } = 1f;

        public float maxDistance { get; set; } = 500f;

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public void Play()
        {
            if (clip != null)
            {
                m_Playing = true;
            }
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
            {
                m_Playing = true;
            }
        }

        // As the engine: a temporary object plays the clip at the position and is destroyed when the
        // clip has had time to finish.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Object.Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
        }
    }
}
