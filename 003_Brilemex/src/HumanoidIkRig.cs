using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Brilemex.AnimationIO;
using Brilemex.Serialization;
using RootMotion.FinalIK;
using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// One character's posable copy: its animator and human pose handler, the full body IK on it,
    /// its face rig and eye ranges. The timeline, the take preview and the pose tools drive a
    /// character only through this class.
    /// </summary>
    public sealed class HumanoidIkRig : IDisposable
    {
        private const int TrailLength = 120;

        private readonly Queue<Vector3> _trail = new Queue<Vector3>();
        private FullHumanPose _scratch;
        private bool _showMesh = true;

        public HumanoidIkRig([NotNull] Animator animator, [NotNull] Transform visuals, float scale, [CanBeNull] RotationOffsetTable offsets, [CanBeNull] ClipFilter clipFilter)
        {
            Animator = animator;
            Visuals = visuals;
            Scale = scale;
            RotationMapper = offsets;
            DccRig = clipFilter;
            FaceRig = new FaceRigBlendController(animator.gameObject);
            FullBodyIk = animator.GetComponent<FullBodyBipedIK>();
            if (animator.avatar != null && animator.avatar.isHuman)
                PoseHandler = new HumanPoseHandler(animator.avatar, animator.transform);
        }

        [NotNull] public Animator Animator { get; }

        [NotNull] public Transform AvatarRoot => Animator.transform;

        /// <summary>
        /// The landmark visualization root that belongs to this rig.
        /// </summary>
        [NotNull] public Transform Visuals { get; }

        /// <summary>
        /// 0.01 for glTF models, whose units are centimetres; 1 otherwise.
        /// </summary>
        public float Scale { get; }

        [CanBeNull] public RotationOffsetTable RotationMapper { get; private set; }

        [CanBeNull] public ClipFilter DccRig { get; }

        [CanBeNull] public HumanPoseHandler PoseHandler { get; private set; }

        [CanBeNull] public FullBodyBipedIK FullBodyIk { get; set; }

        /// <summary>The animator of the rig's IK copy, which the IK solver poses.</summary>
        [CanBeNull] public Animator OverrideAnimator { get; set; }

        [NotNull] public FaceRigBlendController FaceRig { get; }

        [NotNull] public EyeRemapRange LeftTargetPose { get; set; } = new EyeRemapRange();

        [NotNull] public EyeRemapRange RightTargetPose { get; set; } = new EyeRemapRange();

        [NotNull] public EyeRemapRange LeftEyeRange => LeftTargetPose;

        [NotNull] public EyeRemapRange RightEyeRange => RightTargetPose;

        /// <summary>
        /// Hip positions of the latest played frames, oldest first.
        /// </summary>
        public IReadOnlyCollection<Vector3> Trail => _trail;

        public bool ShowMesh
        {
            get => _showMesh;
            set
            {
                _showMesh = value;
                foreach (var renderer in Animator.GetComponentsInChildren<SkinnedMeshRenderer>(true))
                    renderer.enabled = value;
            }
        }

        /// <summary>
        /// Puts a new avatar on the animator and returns the distance between the feet in its rest
        /// pose (0.1 when the avatar is not human).
        /// </summary>
        public float SetupAvatar([CanBeNull] Avatar avatar, [CanBeNull] RotationOffsetTable offsets)
        {
            Animator.avatar = avatar;
            RotationMapper = offsets;
            PoseHandler?.Dispose();
            PoseHandler = avatar != null && avatar.isHuman ? new HumanPoseHandler(avatar, Animator.transform) : null;
            if (PoseHandler == null) return 0.1f;
            ResetPose(0);
            var left = Animator.GetBoneTransform(HumanBodyBones.LeftFoot);
            var right = Animator.GetBoneTransform(HumanBodyBones.RightFoot);
            return left != null && right != null ? Vector3.Distance(left.position, right.position) : 0.1f;
        }

        /// <summary>
        /// Puts the rig in its avatar's rest pose, moved sideways by the index, so several
        /// characters in rest pose stand side by side.
        /// </summary>
        public void ResetPose(int index = 0)
        {
            if (Animator.avatar != null && Animator.avatar.isHuman)
                AvatarIKPoseUtility.ApplySkeletonPose(Animator);
            AvatarRoot.localPosition = new Vector3(index, 0f, 0f);
        }

        public void Enable() => Animator.gameObject.SetActive(true);

        public void Disable() => Animator.gameObject.SetActive(false);

        public void DisableOutlines()
        {
            foreach (var outline in Animator.GetComponentsInChildren<Outline>(true))
                outline.enabled = false;
        }

        /// <summary>
        /// Keeps the landmark visualization on the character's root.
        /// </summary>
        public void Refresh()
        {
            Visuals.SetPositionAndRotation(AvatarRoot.position, AvatarRoot.rotation);
        }

        public void UpdateTrails(IReadOnlyList<TimelineTrack> tracks, float time)
        {
            var hips = Animator.GetBoneTransform(HumanBodyBones.Hips);
            if (hips != null)
            {
                _trail.Enqueue(hips.position);
                while (_trail.Count > TrailLength) _trail.Dequeue();
            }
            Refresh();
        }

        public FullHumanPose CaptureFullPose()
        {
            var pose = new FullHumanPose();
            FillFullPose(ref pose);
            return pose;
        }

        /// <summary>
        /// Reads the body pose and the four IK goals; leaves the pose as it is without a human avatar.
        /// </summary>
        public void FillFullPose(ref FullHumanPose pose)
        {
            if (PoseHandler == null) return;
            PoseHandler.GetHumanPose(ref pose.body);
            pose.leftHand = Animator.GetIKPoseForGoal(AvatarIKGoal.LeftHand, pose.body);
            pose.rightHand = Animator.GetIKPoseForGoal(AvatarIKGoal.RightHand, pose.body);
            pose.leftFoot = Animator.GetIKPoseForGoal(AvatarIKGoal.LeftFoot, pose.body);
            pose.rightFoot = Animator.GetIKPoseForGoal(AvatarIKGoal.RightFoot, pose.body);
        }

        /// <summary>
        /// Sets the body pose, then moves the hands and feet to their goals with the full body IK
        /// when the rig has one.
        /// </summary>
        public void ApplyFullPose(FullHumanPose pose)
        {
            if (PoseHandler == null) return;
            var body = pose.body;
            PoseHandler.SetHumanPose(ref body);
            if (FullBodyIk == null || FullBodyIk.solver == null) return;
            SetEffector(FullBodyIk.solver.leftHandEffector, AvatarIKPoseUtility.GetIKGoalPose(AvatarIKGoal.LeftHand, Animator, body, pose.leftHand));
            SetEffector(FullBodyIk.solver.rightHandEffector, AvatarIKPoseUtility.GetIKGoalPose(AvatarIKGoal.RightHand, Animator, body, pose.rightHand));
            SetEffector(FullBodyIk.solver.leftFootEffector, AvatarIKPoseUtility.GetIKGoalPose(AvatarIKGoal.LeftFoot, Animator, body, pose.leftFoot));
            SetEffector(FullBodyIk.solver.rightFootEffector, AvatarIKPoseUtility.GetIKGoalPose(AvatarIKGoal.RightFoot, Animator, body, pose.rightFoot));
            FullBodyIk.solver.IKPositionWeight = 1f;
            FullBodyIk.UpdateSolverExternal();
            FullBodyIk.solver.IKPositionWeight = 0f;
        }

        /// <summary>
        /// The human bone a muscle moves: the bone whose name begins the muscle's name, with arm,
        /// forearm and finger-joint words spelled as the bone names spell them.
        /// </summary>
        private static int BoneFromMuscle(int muscle)
        {
            string name = HumanTrait.MuscleName[muscle].Replace("Forearm", "LowerArm").Replace(" Arm ", " UpperArm ")
                .Replace(" 1 ", " Proximal ").Replace(" 2 ", " Intermediate ").Replace(" 3 ", " Distal ")
                .Replace(" Spread", " Proximal Spread").Replace(" ", "");
            string[] bones = HumanTrait.BoneName;
            int best = -1;
            for (int b = 0; b < bones.Length; b++)
            {
                string bone = bones[b].Replace(" ", "");
                if (name.StartsWith(bone, StringComparison.Ordinal) && (best < 0 || bone.Length > bones[best].Replace(" ", "").Length))
                    best = b;
            }
            return best;
        }

        /// <summary>
        /// Poses the rig from a track and keeps, of the frame's bones, only those the frame records.
        /// </summary>
        public void ApplyPoseFrame([NotNull] IAnimationTrack track, float time, [NotNull] IPoseFrame frame)
        {
            if (PoseHandler == null) return;
            var pose = CaptureFullPose();
            var before = pose.body.muscles == null ? null : (float[])pose.body.muscles.Clone();
            track.Evaluate(time, ref pose.body, out pose.leftHand, out pose.rightHand, out pose.leftFoot, out pose.rightFoot);
            if (before != null && pose.body.muscles != null)
            {
                for (int m = 0; m < pose.body.muscles.Length && m < before.Length; m++)
                {
                    int bone = BoneFromMuscle(m);
                    if (bone >= 0 && bone < frame.HumanBones.Count && !frame.HumanBones[bone])
                        pose.body.muscles[m] = before[m];
                }
            }
            ApplyFullPose(pose);
        }

        /// <summary>
        /// Poses the rig from the take's recorded body motion at the clip time, blended over the
        /// current pose by weight.
        /// </summary>
        public void ApplyRawPose([NotNull] RuntimeClip clip, float time, float weight, bool applyOffsets)
        {
            var body = clip.Take?.AnimationBundle?.Body;
            if (body == null || PoseHandler == null) return;
            var current = CaptureFullPose();
            var pose = current;
            pose.body.muscles = new float[HumanTrait.MuscleCount];
            body.EvaluateFull(time, ref pose);
            if (applyOffsets) pose.body.bodyPosition += clip.PositionOffset;
            ApplyFullPose(Blend(current, pose, weight));
        }

        /// <summary>
        /// Poses the rig from the clip's fitted curves; a clip with none falls back to the raw pose.
        /// </summary>
        public void ApplyFittedPose([NotNull] RuntimeClip clip, float time, float weight)
        {
            if (clip.PoseTracker == null || clip.PoseTracker.IsEmpty())
            {
                ApplyRawPose(clip, time, weight, true);
                return;
            }
            var before = new HumanPoseSnapshot();
            before.CaptureFromAnimator(Animator);
            var fitted = new HumanPoseSnapshot();
            clip.PoseTracker.SamplePose(time, fitted);
            before.BlendFrom(fitted, weight);
            before.ApplyToAnimator(Animator);
        }

        public void PlayClip([NotNull] RuntimeClip clip, float time, float weight, bool raw)
        {
            if (raw) ApplyRawPose(clip, time, weight, true);
            else ApplyFittedPose(clip, time, weight);
        }

        /// <summary>
        /// Plays the clip at the time and reads back the pose the rig shows.
        /// </summary>
        public HumanPoseSnapshot CapturePose([NotNull] RuntimeClip clip, float time, bool fitted)
        {
            PlayClip(clip, time, 1f, !fitted);
            var snapshot = new HumanPoseSnapshot();
            snapshot.CaptureFromAnimator(Animator);
            return snapshot;
        }

        /// <summary>
        /// The take preview: the selected take's body motion at the position in seconds.
        /// </summary>
        public void Apply([NotNull] PlayableTake take, float position)
        {
            var body = take.AnimationBundle?.Body;
            if (body == null || PoseHandler == null) return;
            FillFullPose(ref _scratch);
            _scratch.body.muscles ??= new float[HumanTrait.MuscleCount];
            body.EvaluateFull(position, ref _scratch);
            ApplyFullPose(_scratch);
        }

        public Vector3 GetChainForBone(HumanBodyBones bone)
        {
            var transform = Animator.GetBoneTransform(bone);
            return transform != null ? transform.position : AvatarRoot.position;
        }

        /// <summary>
        /// The handles of the pose editor, read from the rig: body (spine), head, elbows, knees,
        /// and hands (position with local rotation) and feet (world pose).
        /// </summary>
        public PoseSet CapturePoseSnapshot()
        {
            Transform Bone(HumanBodyBones b) => Animator.GetBoneTransform(b) ?? AvatarRoot;
            return new PoseSet
            {
                Anchor = Bone(HumanBodyBones.Spine).position,
                Orientation = Bone(HumanBodyBones.Spine).rotation,
                Offset = Bone(HumanBodyBones.LeftLowerArm).position,
                Grip = new Pose(Bone(HumanBodyBones.LeftHand).position, Bone(HumanBodyBones.LeftHand).localRotation),
                Pivot = Bone(HumanBodyBones.RightLowerArm).position,
                Socket = new Pose(Bone(HumanBodyBones.RightHand).position, Bone(HumanBodyBones.RightHand).localRotation),
                Tip = Bone(HumanBodyBones.LeftLowerLeg).position,
                Palm = Bone(HumanBodyBones.LeftFoot).GetWorldPose(),
                Knuckle = Bone(HumanBodyBones.RightLowerLeg).position,
                Thumb = Bone(HumanBodyBones.RightFoot).GetWorldPose(),
                Spin = Bone(HumanBodyBones.Head).rotation
            };
        }

        /// <summary>
        /// Moves the rig to the handles of a snapshot: the body first, then the limbs by IK (or
        /// directly without one), then the head and hand rotations.
        /// </summary>
        public void ApplyPoseSnapshot(PoseSet pose)
        {
            var spine = Animator.GetBoneTransform(HumanBodyBones.Spine);
            if (spine != null) spine.SetPositionAndRotation(pose.Anchor, pose.Orientation);
            if (FullBodyIk != null && FullBodyIk.solver != null)
            {
                SetEffector(FullBodyIk.solver.leftHandEffector, pose.Grip);
                SetEffector(FullBodyIk.solver.rightHandEffector, pose.Socket);
                SetEffector(FullBodyIk.solver.leftFootEffector, pose.Palm);
                SetEffector(FullBodyIk.solver.rightFootEffector, pose.Thumb);
                FullBodyIk.solver.IKPositionWeight = 1f;
                FullBodyIk.UpdateSolverExternal();
                FullBodyIk.solver.IKPositionWeight = 0f;
            }
            else
            {
                SetPosition(HumanBodyBones.LeftLowerArm, pose.Offset);
                SetPosition(HumanBodyBones.RightLowerArm, pose.Pivot);
                SetPosition(HumanBodyBones.LeftLowerLeg, pose.Tip);
                SetPosition(HumanBodyBones.RightLowerLeg, pose.Knuckle);
                SetPosition(HumanBodyBones.LeftHand, pose.Grip.position);
                SetPosition(HumanBodyBones.RightHand, pose.Socket.position);
                Animator.GetBoneTransform(HumanBodyBones.LeftFoot)?.SetWorldPose(pose.Palm);
                Animator.GetBoneTransform(HumanBodyBones.RightFoot)?.SetWorldPose(pose.Thumb);
            }
            var head = Animator.GetBoneTransform(HumanBodyBones.Head);
            if (head != null) head.rotation = pose.Spin;
            var leftHand = Animator.GetBoneTransform(HumanBodyBones.LeftHand);
            if (leftHand != null) leftHand.localRotation = pose.Grip.rotation;
            var rightHand = Animator.GetBoneTransform(HumanBodyBones.RightHand);
            if (rightHand != null) rightHand.localRotation = pose.Socket.rotation;
        }

        public void Dispose()
        {
            PoseHandler?.Dispose();
            PoseHandler = null;
        }

        private void SetPosition(HumanBodyBones bone, Vector3 position)
        {
            var transform = Animator.GetBoneTransform(bone);
            if (transform != null) transform.position = position;
        }

        private static void SetEffector(IKEffector effector, Pose pose)
        {
            if (effector == null) return;
            effector.position = pose.position;
            effector.rotation = pose.rotation;
        }

        private static FullHumanPose Blend(FullHumanPose from, FullHumanPose to, float weight)
        {
            if (weight >= 1f) return to;
            var result = to;
            result.body.bodyPosition = Vector3.Lerp(from.body.bodyPosition, to.body.bodyPosition, weight);
            result.body.bodyRotation = Quaternion.Slerp(from.body.bodyRotation, to.body.bodyRotation, weight);
            if (from.body.muscles != null && to.body.muscles != null)
            {
                result.body.muscles = new float[to.body.muscles.Length];
                for (int i = 0; i < result.body.muscles.Length; i++)
                    result.body.muscles[i] = i < from.body.muscles.Length ? Mathf.Lerp(from.body.muscles[i], to.body.muscles[i], weight) : to.body.muscles[i];
            }
            result.leftHand = Lerp(from.leftHand, to.leftHand, weight);
            result.rightHand = Lerp(from.rightHand, to.rightHand, weight);
            result.leftFoot = Lerp(from.leftFoot, to.leftFoot, weight);
            result.rightFoot = Lerp(from.rightFoot, to.rightFoot, weight);
            return result;
        }

        private static Pose Lerp(Pose a, Pose b, float t) => new Pose(Vector3.Lerp(a.position, b.position, t), Quaternion.Slerp(a.rotation, b.rotation, t));
    }
}
