/*
 * Keeps a rigid pose animation as two parallel tracks, a PositionCurves for position and a
 * RotationTrack for rotation, and samples a Pose by evaluating both at one time. Writes go to both
 * tracks at the same time or key index. Key lookup by time reads only the position X curve, so the
 * index-based methods rely on both tracks holding keys at matching times. Converting to and from
 * PoseAnimation lets a track be built from that form and turned back into it.
 */
namespace Brilemex
{
    using global::Brilemex.Serialization;
    using JetBrains.Annotations;
    using UnityEngine;

    public sealed class PoseTrack : IPoseSampler
    {
        public PoseTrack()
        {
        }

        /// <summary>
        /// Field initializers run before this body, so the default curves are built first and then
        /// replaced by the given ones.
        /// </summary>
        public PoseTrack(
            [NotNull] PositionCurves position,
            [NotNull] RotationTrack rotation)
        {
            positionCurve = position;
            rotationCurve = rotation;
        }

        /// <summary>
        /// Unlike Clone, passes the other track's curve objects straight through instead of
        /// building new ones from them.
        /// </summary>
        public PoseTrack(
            [NotNull] PoseTrack poseAnimation)
        {
            positionCurve = poseAnimation.PositionCurve;
            rotationCurve = poseAnimation.RotationCurve;
        }

        /// <summary>
        /// Default used by the parameterless constructor: position curves in the Unity coordinate
        /// system.
        /// </summary>
        private readonly PositionCurves positionCurve =
            new PositionCurves(
                default, CoordinateSystem.Unity);

        [NotNull] public PositionCurves
            PositionCurve => positionCurve;

        private readonly RotationTrack rotationCurve =
            new RotationTrack();

        [NotNull] public RotationTrack
            RotationCurve => rotationCurve;

        [NotNull]
        public static PoseTrack FromPoseAnimation(
            [NotNull] PoseAnimation poseAnimation) =>
            new PoseTrack(
                PositionCurves.FromPositionAnimation(poseAnimation.Position),
                RotationTrack.FromRotationAnimation(poseAnimation.Rotation));

        public void AddPose(
            float time, Pose pose) =>
            AddKey(time,
                pose.position, pose.rotation);

        /// <summary>
        /// Both tracks receive a key at the same time, which keeps time-based lookups on the
        /// position curve valid for rotation too.
        /// </summary>
        public void AddKey(
            float time, Vector3 position, Quaternion rotation)
        {
            PositionCurve.SetKey(
                time, position);

            RotationCurve.SetKey(
                time, rotation);
        }

        public void ClearKeys()
        {
            PositionCurve.SmoothTangents();
            RotationCurve.SmoothTangents();
        }

        public void SortKeys()
        {
            PositionCurve.ResetTangents();
            RotationCurve.ResetTangents();
        }

        public PoseTrack Clone() =>
            new PoseTrack(
                new PositionCurves(
                    PositionCurve),
                new RotationTrack(
                    RotationCurve));

        /// <summary>
        /// Position and rotation are evaluated separately at the same time, and the position result
        /// goes through ToVector3 before the Pose is built.
        /// </summary>
        public Pose Evaluate(float time) => new Pose(
            PositionCurve
                .EvaluateAt(time)
                .ToVector3(),
            RotationCurve.Evaluate(time));

        public Vector3 EvaluatePosition(float time) => PositionCurve
            .EvaluateAt(time)
            .ToVector3();

        public Quaternion
            EvaluateRotation(float time) => RotationCurve
                .Evaluate(time);

        public int FindKeyIndex(float time) =>
            PositionCurve.FindKeyIndex(time);

        /// <summary>
        /// Passes start, end and the other track's matching curve to each track's ReplaceRange,
        /// position first and then rotation.
        /// </summary>
        public void AppendTrackRange(
            float start, float end, PoseTrack other)
        {
            PositionCurve.ReplaceRange(start,
                end,
                other.PositionCurve);


            RotationCurve.ReplaceRange(start,
                end,
                other.RotationCurve);
        }

        public void TrimTime(
            float start, float end)
        {
            PositionCurve.OffsetKeys(start, end);
            RotationCurve.OffsetKeys(start, end);
        }

        /// <summary>
        /// Removes the same index from both tracks, so an index from FindKeyIndex or TryFindKey,
        /// which read only position keys, must also be valid for rotation.
        /// </summary>
        public void RemoveKey(int index)
        {
            PositionCurve.RemoveKey(index);
            RotationCurve.RemoveKey(index);
        }

        public void DeleteKeysAt(float time)
        {
            PositionCurve.SetTimeAll(time);
            RotationCurve.SetTimeAll(time);
        }

        [NotNull]
        public PoseAnimation ToPoseAnimation() =>
            new PoseAnimation
            {
                Position = PositionCurve
                    .ToPositionAnimation(),
                Rotation = RotationCurve.ToRotationAnimation()
            };

        public void SetKey(
            int index, Vector3 position, Quaternion rotation)
        {
            SetKeyPosition(index, position);
            SetKeyRotation(index, rotation);
        }

        /// <summary>
        /// Scans the position X keys in order with exact float equality. With keys at 0, 0.5 and 1,
        /// time 0.5 gives index 1, while 0.5001 matches nothing and returns false with index -1.
        /// </summary>
        public bool TryFindKey(float time, out int index)
        {
            for (int i = 0; i < PositionCurve.X.keys.Length; i++)
            {
                if (PositionCurve.X.keys[i]
                        .time == time)
                {
                    index = i;
                    return true;
                }
            }

            index = -1;
            return false;
        }

        private Quaternion GetKeyRotation(int index) =>
            RotationCurve.GetKeyValue(
                index);

        private float GetKeyTime(int index) =>
            PositionCurve.GetKeyTime(
                index);

        private void SetKeyPosition(
            int index, Vector3 position) => PositionCurve
            .SetKeyValue(index, position);

        private void SetKeyRotation(int index, Quaternion rotation) =>
            RotationCurve
                .SetKeyValue(index, rotation);
    }
} // namespace Brilemex
