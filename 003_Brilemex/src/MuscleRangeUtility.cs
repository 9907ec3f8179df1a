/*
 * Static helpers copy and address slices of the 95-entry HumanPose muscle array: the 40 entries
 * from index 55 in one block, or two 20-entry blocks starting at 55 and 75. IndexRange is a
 * half-open [From, To) integer range that converts to and from the serialized Interval.
 * FingerAccumulator keeps 15 rotation tracks fed with weighted HandPose samples and writes their
 * weighted evaluation back into a pose.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
namespace Brilemex
{
    public static class MuscleRangeUtility
    {
        public const int MuscleCount = 95;
        public static void CopyFingerMuscles(HumanPose source, HumanPose dest)
        {
            // Indices 55 through 94 are copied in place, the last 40 of MuscleCount's 95. Both
            // arrays must be at least that long.
            Array.Copy(source.muscles, 55, dest.muscles, 55, 40);
        }
        public static void CopyLeftFingerMuscles(HumanPose source, HumanPose dest)
        {
            Array.Copy(source.muscles, 55, dest.muscles, 55, 20);
        }
        public static void CopyRightFingerMuscles(HumanPose source, HumanPose dest)
        {
            Array.Copy(source.muscles, 75, dest.muscles, 75, 20);
        }
        public static SymbolKind GetFingerMuscle(JointKind fingerName, ToggleState which)
        {
            switch (fingerName)
            {
                // A ToggleState of 0 selects the block starting at 55, and any other value selects
                // the block starting at 75. Each joint adds its ordinal, so Joint4 gives 59 or 79,
                // and joints past Joint19 throw.
                case JointKind.Joint0: return (SymbolKind)(which == 0 ? 55 : 75);
                case JointKind.Joint1: return (SymbolKind)(which == 0 ? 56 : 76);
                case JointKind.Joint2: return (SymbolKind)(which == 0 ? 57 : 77);

                case JointKind.Joint3: return (SymbolKind)(which == 0 ? 58 : 78);
                case JointKind.Joint4: return (SymbolKind)(which == 0 ? 59 : 79);
                case JointKind.Joint5: return (SymbolKind)(which == 0 ? 60 : 80);

                case JointKind.Joint6: return (SymbolKind)(which == 0 ? 61 : 81);
                case JointKind.Joint7: return (SymbolKind)(which == 0 ? 62 : 82);
                case JointKind.Joint8: return (SymbolKind)(which == 0 ? 63 : 83);

                case JointKind.Joint9: return (SymbolKind)(which == 0 ? 64 : 84);
                case JointKind.Joint10: return (SymbolKind)(which == 0 ? 65 : 85);
                case JointKind.Joint11: return (SymbolKind)(which == 0 ? 66 : 86);

                case JointKind.Joint12: return (SymbolKind)(which == 0 ? 67 : 87);
                case JointKind.Joint13: return (SymbolKind)(which == 0 ? 68 : 88);
                case JointKind.Joint14: return (SymbolKind)(which == 0 ? 69 : 89);

                case JointKind.Joint15: return (SymbolKind)(which == 0 ? 70 : 90);
                case JointKind.Joint16: return (SymbolKind)(which == 0 ? 71 : 91);
                case JointKind.Joint17: return (SymbolKind)(which == 0 ? 72 : 92);

                case JointKind.Joint18: return (SymbolKind)(which == 0 ? 73 : 93);
                case JointKind.Joint19: return (SymbolKind)(which == 0 ? 74 : 94);
                default: throw new ArgumentOutOfRangeException(nameof(fingerName), fingerName, null);
            }
        }
    }
    public readonly struct IndexRange
    {
#pragma warning disable IDE1006
        private readonly int from;
        private readonly int to;
        public IndexRange(int from, int to)
        {
            this.from = from;
            this.to = to;
        }
        public int From
        {
            get => from;
        }
        public int To
        {
            get => to;
        }
        public static IndexRange FromInterval([NotNull] global::Brilemex.Serialization.Interval interval) => new IndexRange(
            from: interval.From,
            to: interval.To);
        /// <summary>
        /// Both ends are half-open, so [2, 5) contains 2, 3 and 4 and has length 3.
        /// </summary>
        public bool Contains(int index) => From <= index && index < To;
        public int Length() => To - From;
#pragma warning restore IDE1006
        public bool Covers(IndexRange other) => From <= other.From && To >= other.To;
        /// <summary>
        /// Ranges that only touch do not overlap: [0, 5) and [5, 8) fail because 5 &lt; 5 is false.
        /// </summary>
        public bool Overlaps(IndexRange other) => From < other.To && other.From < To;
        [NotNull]
        public global::Brilemex.Serialization.Interval ToInterval() => new global::Brilemex.Serialization.Interval()
        {
            From = From,
            To = To,
        };
        [NotNull]
        public override string ToString() => $"[{From}, {To})";
    }
    public sealed class FingerAccumulator
    {
        [NotNull]
        private readonly RotationTrack[] tracks;
        /// <summary>
        /// Peak starts at 0, so samples with negative weights never raise it.
        /// </summary>
        private float peak;
        public FingerAccumulator()
        {
            tracks = new RotationTrack[15];
            for (int i = 0; i < tracks.Length; i++) tracks[i] = new RotationTrack();
        }
        public float Peak
        {
            get => peak;
            private set => peak = value;
        }
        public void Accumulate(float weight, [NotNull] HandPose pose)
        {
            // The HandPose is expected to expose indices 0 through 14, one per track.
            for (int i = 0; i < tracks.Length; i++) tracks[i].AddSample(weight, pose[i]);
            Peak = Mathf.Max(Peak, weight);
        }
        public void Reset()
        {
            for (int i = 0; i < tracks.Length; i++) tracks[i].Reset();
            Peak = 0;
        }
        public void WriteTo(float weight, [NotNull] HandPose pose)
        {
            for (int i = 0; i < tracks.Length; i++) pose[i] = tracks[i].Evaluate(weight);
            // Every track is evaluated at the given weight, and the pose is then marked valid.
            pose.IsValid = true;
        }
    }
}
