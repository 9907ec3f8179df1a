using System;
using JetBrains.Annotations;
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex
{
    /// <summary>An audio clip together with its rendered waveform.</summary>
    public sealed class AudioTrack : IDisposable
    {
        private readonly AudioClip clip;
        private readonly float length;

        /// <summary>Creates a new instance from the given clip and renders its waveform.</summary>
        /// <param name="audioClip">The source clip.</param>
        public AudioTrack(AudioClip audioClip)
        {
            clip = audioClip;
            // The waveform sprite is built once up front, so it reflects the clip at construction
            // time until RebuildWaveform is called.
            Waveform = WaveformRenderer.CreateWaveformSprite(audioClip, 4096f, 30f);
            // The length is copied at construction, so Length still answers after Dispose has
            // destroyed the clip.
            length = audioClip.length;
        }

        /// <summary>The source clip.</summary>
        [NotNull]
        public AudioClip Clip => clip;

        /// <summary>The clip length in seconds.</summary>
        public float Length => length;

        /// <summary>The rendered waveform.</summary>
        public Sprite Waveform { get; private set; }

        /// <summary>Creates a new instance from the serialized animation.</summary>
        /// <param name="a">The serialized audio animation.</param>
        /// <returns>A new instance.</returns>
        [NotNull]
        public static AudioTrack FromAnimation([NotNull] AudioClipAnimation a)
        {
            return new AudioTrack(a.AudioClip);
        }

        /// <summary>Renders the waveform again from the clip.</summary>
        public void RebuildWaveform()
        {
            // The old sprite is destroyed once it has been replaced.
            Sprite previous = Waveform;
            Waveform = WaveformRenderer.CreateWaveformSprite(Clip, 4096f, 30f);
            WaveformRenderer.DestroySprite(previous);
        }

        public void Dispose()
        {
            // Unity's overloaded bool test skips a clip that is null or already destroyed, so the
            // clip is never destroyed twice.
            if (Clip)
            {
                UnityEngine.Object.Destroy(Clip);
            }

            // The waveform sprite is released even when the clip was already gone.
            WaveformRenderer.DestroySprite(Waveform);
        }

        /// <summary>Creates a serializable audio animation.</summary>
        /// <returns>A new audio animation.</returns>
        public AudioClipAnimation ToAnimation()
        {
            return new AudioClipAnimation {AudioClip = Clip};
        }
    }
}
