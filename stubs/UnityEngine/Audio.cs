// Stand-in for the Unity engine (UnityEngine): written from the game's calls; not Unity's code.
// Audio: sources and clips keep what is set on them; no sound is made, so a source never stays
// playing (isPlaying is false at once) and its time stays 0.
namespace UnityEngine
{

    public sealed class AudioClip : Object
    {
        private float[] m_Data;

        // A blank placeholder (for missing sound loaded through Resources).
        internal AudioClip() : this("blank", 0, 1, 44100) { }

        private AudioClip(string name, int lengthSamples, int channels, int frequency)
        {
            this.name = name;
            this.samples = lengthSamples;
            this.channels = channels;
            this.frequency = frequency;
            this.m_Data = new float[lengthSamples * channels];
        }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return this.frequency > 0 ? (float)this.samples / this.frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip(name, lengthSamples, channels, frequency);
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            for (int i = 0; i < data.Length && offsetSamples * this.channels + i < this.m_Data.Length; i++) data[i] = this.m_Data[offsetSamples * this.channels + i];
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            for (int i = 0; i < data.Length && offsetSamples * this.channels + i < this.m_Data.Length; i++) this.m_Data[offsetSamples * this.channels + i] = data[i];
            return true;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;

        /// <summary>No sound is made: a source is never left playing.</summary>
        public bool isPlaying { get { return false; } }
        public float time { get { return 0f; } set { } }

        public void Play() { }
        public void Play(ulong delay) { this.Play(); }
        public void PlayOneShot(AudioClip clip) { this.PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { }
        public void Pause() { }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

}
