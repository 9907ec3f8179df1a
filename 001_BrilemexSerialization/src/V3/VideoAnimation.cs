/*
 * Holds one video in V3 form: its path and raw bytes, size, duration and frame rate, sync offset
 * and mute flag, plus camera matrices and distortion values.
 */
using JetBrains.Annotations;
using Brilemex.Serialization.V2;
using UnityEngine;

namespace Brilemex.Serialization.V3
{
    public class VideoAnimation
    {
        public int Id { get; set; }
        [NotNull] public string Path { get; set; }
        [NotNull] public byte[] Bytes { get; set; }
        public float Duration { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public float FrameRate { get; set; }
        public float SyncOffset { get; set; }
        public bool Muted { get; set; }
        public int ResolutionIndex { get; set; }
        /// <summary>
        /// These three properties are structs, so reading one returns a copy; to change an entry,
        /// read it into a variable, modify it and assign it back.
        /// </summary>
        public IntrinsicsMatrix Intrinsics { get; set; }
        public DistortionCoefficients DistortionCoefficients { get; set; }
        public ExtrinsicsMatrix Extrinsics { get; set; }
    }
}
