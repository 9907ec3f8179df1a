// Stand-in for the Unity engine: AudioClip, holding real sample buffers (interleaved channels); it plays nothing.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float[] m_Data;

        AudioClip() { }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        /// <summary>
        /// stream is ignored and the full buffer is always allocated; in Unity, true makes a
        /// streamed clip.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (channels <= 0) throw new ArgumentException("Number of channels must be greater than zero.");
            if (frequency <= 0) throw new ArgumentException("Frequency must be greater than zero.");
            if (lengthSamples <= 0) throw new ArgumentException("Length must be greater than zero.");
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, m_Data = new float[lengthSamples * channels] };
        }

        // offsetSamples counts sample frames; the data wraps around the end of the clip, as in Unity.
        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            if (offsetSamples < 0 || offsetSamples >= samples) throw new ArgumentException("Offset out of range.");
            int start = offsetSamples * channels;
            for (int i = 0; i < data.Length && i < m_Data.Length; i++)
                m_Data[(start + i) % m_Data.Length] = data[i];
            return true;
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            if (offsetSamples < 0 || offsetSamples >= samples) throw new ArgumentException("Offset out of range.");
            int start = offsetSamples * channels;
            for (int i = 0; i < data.Length; i++)
                data[i] = m_Data[(start + i) % m_Data.Length];
            return true;
        }
    }
}
