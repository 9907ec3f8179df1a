/*
 * Holds one editable clip that sits on a timeline over a recorded take, keeping its editable
 * values in named StateCell and tracked containers that other code can observe. Frame fields
 * (Begin and the crop bounds) are the source of truth, and all the second-based properties are
 * derived from them through FrameRate. FromClip and ToClip convert to and from Serialization.Clip,
 * and both resolve takes, avatars and clips through index maps that must contain every referenced
 * object. Keyframes are grouped into four salient regions. UpdateSalientStates starts one
 * curve-fitting task per region and keeps its handle, so that DetachSalientStates and Dispose can
 * later cancel any task that has not finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brilemex.Serialization;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Brilemex
{
    public sealed class RuntimeClip : IDisposable
    {
        /// <summary>
        /// Keeps the most recent fitting task per region. UpdateSalientStates overwrites an entry
        /// when it starts a new task. Entries are never removed, so a handle may refer to a task
        /// that has already finished or been cancelled.
        /// </summary>
        private readonly Dictionary<SalientRegion, CoroutineRunner2> _fittingTasks = new();
        /// <summary>
        /// Each cell is created with an initial value and a "Clip." label. The defaults are a
        /// transition of 0.18, reach and release durations of 0.2, zero offsets, and no avatar or
        /// track.
        /// </summary>
        private readonly StateCell<bool> _isCurveFittingEnabled = new(false, null, "Clip.IsCurveFittingEnabled");
        private readonly StateCell<Brilemex> _brilemex = new(null, null, "Clip.Brilemex");
        private readonly StateCell<int> _begin = new(0, null, "Clip.Begin");
        private readonly StateCell<int> _croppedEnd = new(0, null, "Clip.CroppedEnd");
        private readonly StateCell<int> _croppedStart = new(0, null, "Clip.CroppedStart");
        private readonly StateCell<string> _name = new(null, null, "Clip.Name");
        private readonly StateCell<float> _transitionDuration = new(0.18f, null, "Clip.TransitionDuration");
        private readonly StateCell<float> _reachDuration = new(0.2f, null, "Clip.ReachDuration");
        private readonly StateCell<float> _releaseDuration = new(0.2f, null, "Clip.ReleaseDuration");
        private readonly StateCell<Vector3> _rotationOffset = new(default(Vector3), null, "Clip.RotationOffset");
        private readonly StateCell<TimelineTrack> _track = new(null, null, "Clip.Track");
        private readonly StateCell<Vector3> _positionOffset = new(default(Vector3), null, "Clip.PositionOffset");
        private readonly StateCell<int> _taskCount = new(0, null, "Clip.FittingTaskCount");
        /// <summary>
        /// Reset at the start of both UpdateSalientStates and DetachSalientStates.
        /// </summary>
        private readonly CurveRetargeter _poseTracker = new(Quality.Low, CoordinateConvention.Default());
        /// <summary>
        /// Maps each avatar to its list of pose offset rotations. EnsureAvatarPoseOffsets creates a
        /// list of 55 default rotations for an avatar. FromClip instead loads whatever lists were
        /// serialized.
        /// </summary>
        private readonly TrackedDictionary<Brilemex, TrackedList2<Rotation>> _poseOffsets = new();

        /// <summary>
        /// Readonly, but the copy constructor replaces it with deep copies of the source's groups
        /// after the chained constructor has run.
        /// </summary>
        private readonly TrackedList2<ReachTargetGroup>
            _reachAnimations = new TrackedList2<ReachTargetGroup>();

        /// <summary>
        /// The constructor replaces this initializer's list with one built from its array argument.
        /// </summary>
        private readonly TrackedList2<float> _restingFaceBlendShapes = new();
        /// <summary>
        /// ToClip writes these as GroupIds through ClipIndices, so every neighbor must be
        /// registered in the indexer.
        /// </summary>
        private readonly TrackedList2<RuntimeClip> _neighborClips = new();

        private readonly PlayableTake _take;
        private readonly Timebase frameRate;
        /// <summary>
        /// Recomputed by OnFootLockChanged. Read through HasFootLock.
        /// </summary>
        private readonly DerivedCell<bool> _isFootLocked;
        /// <summary>
        /// A plain field, not a StateCell. RefreshFaceBlendShapes rebuilds it only when it is
        /// already non-null.
        /// </summary>
        private MotionClip _poseOffsetMotion;

        public PlayableTake Take => _take;

        public int FittingTaskCount
        {
            get => _taskCount.Value;
            set => _taskCount.Value = value;
        }

        public bool IsCurveFittingEnabled
        {
            get => _isCurveFittingEnabled.Value;
            set => _isCurveFittingEnabled.Value = value;
        }

        public Brilemex Avatar
        {
            get => _brilemex.Value;
            // Order matters here. First the cell is set so that both calls see the new avatar.
            // RefreshFaceBlendShapes returns early for a null avatar. EnsureAvatarPoseOffsets then
            // adds default offsets for a new avatar without touching existing ones.
            set
            {
                _brilemex.Value = value;
                RefreshFaceBlendShapes();
                EnsureAvatarPoseOffsets();
            }
        }

        public int Begin
        {
            get => _begin.Value;
            set => _begin.Value = value;
        }

        public int CroppedEnd
        {
            get => _croppedEnd.Value;
            set => _croppedEnd.Value = value;
        }

        public int CroppedStart
        {
            get => _croppedStart.Value;
            set => _croppedStart.Value = value;
        }

        public string Name
        {
            get => _name.Value;
            set => _name.Value = value;
        }

        public float ReachDuration
        {
            get => _reachDuration.Value;
            set => _reachDuration.Value = value;
        }

        public float ReleaseDuration
        {
            get => _releaseDuration.Value;
            set => _releaseDuration.Value = value;
        }

        public Vector3 RotationOffset
        {
            get => _rotationOffset.Value;
            set => _rotationOffset.Value = value;
        }

        public TimelineTrack Track
        {
            get => _track.Value;
            set => _track.Value = value;
        }

        public float TransitionDuration
        {
            get => _transitionDuration.Value;
            set => _transitionDuration.Value = value;
        }

        public Vector3 PositionOffset
        {
            get => _positionOffset.Value;
            set => _positionOffset.Value = value;
        }

        public MotionClip PoseOffsetMotion
        {
            get => _poseOffsetMotion;
            set => _poseOffsetMotion = value;
        }

        public CurveRetargeter PoseTracker => _poseTracker;

        public TrackedDictionary<Brilemex, TrackedList2<Rotation>> AvatarPoseOffsets => _poseOffsets;

        public Timebase FrameRate => frameRate;

        public RecordingFlags RecordingSettings => _recordingSettings;

        public TrackedList2<float> RestingFaceBlendShapes => _restingFaceBlendShapes;

        public SalientBundle2 SalientBundle => _salientBundle;

        public TrackedList2<RuntimeClip> NeighborClips => _neighborClips;

        public TrackedList2<ReachTargetGroup> ReachTargets => _reachAnimations;

        public IList<Rotation> CurrentPose
        {
            // Creates the avatar's 55-entry offset list on first access, so reading the indexer
            // does not miss a newly assigned avatar.
            get
            {
                EnsureAvatarPoseOffsets();
                return AvatarPoseOffsets[Avatar];
            }
        }

        public float BeginSeconds => FrameRate.FramesToSeconds(Begin);

        /// <summary>
        /// Worked example: CroppedStart 30 and CroppedEnd 90 give Duration 60. With Begin 100,
        /// EndFrame is 160 and ClipStartOffset is 70. With a take BundleFrame of 200,
        /// ExtendedFrames is 270.
        /// </summary>
        public int Duration => CroppedEnd - CroppedStart;

        public float DurationSeconds => FrameRate.FramesToSeconds(Duration);

        public float CroppedEndSeconds => FrameRate.FramesToSeconds(CroppedEnd);

        public float CroppedStartSeconds => FrameRate.FramesToSeconds(CroppedStart);

        public int EndFrame => Begin + Duration;

        public float EndSeconds => FrameRate.FramesToSeconds(EndFrame);

        /// <summary>
        /// Timeline frame at which take frame 0 would fall. It can be negative when CroppedStart
        /// exceeds Begin.
        /// </summary>
        public int ClipStartOffset => Begin - CroppedStart;

        public float ClipStartOffsetSeconds => FrameRate.FramesToSeconds(ClipStartOffset);

        public int TakeDuration => Take.BundleFrame;

        public float TakeDurationSeconds => FrameRate.FramesToSeconds(TakeDuration);

        public int ExtendedFrames => ClipStartOffset + TakeDuration;

        public float ExtendedSeconds => FrameRate.FramesToSeconds(ExtendedFrames);

        public bool HasFootLock => _isFootLocked.Value;

        /// <summary>
        /// Only croppedEnd is validated. If it is above take.BundleFrame it is clamped with a
        /// warning, so 250 against 200 becomes 200. croppedStart is stored as given.
        /// </summary>
        public RuntimeClip(string name, int croppedStart, int croppedEnd, RecordingFlags recordingSettings,
            PlayableTake take, float[] restingFaceBlendShapes, Timebase frameRate, SalientBundle2 salientBundle = null)
        {
            if (croppedEnd > take.BundleFrame)
            {
                Debug.LogWarning("Clip cropped end is above take duration. Clamping cropped end to take duration.");
                croppedEnd = take.BundleFrame;
            }

            _name.Value = name;
            this.frameRate = frameRate;
            _croppedStart.Value = croppedStart;
            _croppedEnd.Value = croppedEnd;
            _recordingSettings = recordingSettings;
            _take = take;
            _restingFaceBlendShapes = new TrackedList2<float>(restingFaceBlendShapes);
            // Without a bundle, the clip starts with four empty regions: Body, Face, LeftFingers
            // and RightFingers.
            _salientBundle = salientBundle ?? new SalientBundle2(
                new SalientRegionPoses(SalientRegion.Body),
                new SalientRegionPoses(SalientRegion.Face),
                new SalientRegionPoses(SalientRegion.LeftFingers),
                new SalientRegionPoses(SalientRegion.RightFingers));

            if (_brilemex.Value != null)
            {
                _poseOffsets.Add(_brilemex.Value, new TrackedList2<Rotation>(Enumerable.Range(0, 55)
                    .Select(_ => default(Rotation))));
            }

            // Created last, after the take and the reach list exist, because its evaluator reads
            // both.
            _isFootLocked = new DerivedCell<bool>(OnFootLockChanged, null, null, "Clip.FootLockIsOn");
        }

        private readonly RecordingFlags _recordingSettings;
        private readonly SalientBundle2 _salientBundle;

        /// <summary>
        /// The recording settings are deep-copied, and the take is shared. The resting face blend
        /// shapes start as a zeroed array of BlendShapeTables.Count. The new SalientBundle2 holds
        /// the same four SalientRegionPoses objects, so keyframe edits show in both clips.
        /// </summary>
        public RuntimeClip(RuntimeClip other) : this(other.Name, other.CroppedStart, other.CroppedEnd,
            other._recordingSettings.DeepCopy(), other.Take, new float[BlendShapeTables.Count],
            other.frameRate, new SalientBundle2(other._salientBundle))
        {
            // Only Begin, Avatar and the reach groups are carried over here. Assigning Avatar goes
            // through the setter, which creates fresh default pose offsets for it. Other cells
            // keep their defaults.
            Begin = other.Begin;
            Avatar = other.Avatar;
            _reachAnimations =
                new TrackedList2<ReachTargetGroup>(other._reachAnimations.Select(r => new ReachTargetGroup(r)));
        }

        public static RuntimeClip FromClip(Serialization.Clip clip, TrackRegistry registry)
        {
            // The take is resolved by TakeReferenceId through registry.Handles, and the frame rate
            // comes from registry.Timing. The object initializer then sets the remaining values
            // through their public properties.
            RuntimeClip result = new RuntimeClip(clip.Name, clip.CroppedStart, clip.CroppedEnd,
                RecordingFlags.FromSettings(clip.RecordingSettings),
                registry.Handles[clip.TakeReferenceId], clip.RestingFaceBlendShapes, registry.Timing,
                new SalientBundle2(
                    SalientRegionPoses.FromSalientAnimation(clip.SalientBody),
                    SalientRegionPoses.FromSalientAnimation(clip.SalientFace),
                    SalientRegionPoses.FromSalientAnimation(clip.SalientLeftFingers),
                    SalientRegionPoses.FromSalientAnimation(clip.SalientRightFingers)))
            {
                Begin = clip.Begin,
                TransitionDuration = clip.TransitionDuration,
                ReachDuration = clip.ReachDuration,
                ReleaseDuration = clip.ReleaseDuration,
                IsCurveFittingEnabled = clip.IsCurveFittingEnabled
            };
            // Written straight to the cell rather than through Avatar. This skips
            // RefreshFaceBlendShapes and the default offsets, because the serialized offsets are
            // loaded next.
            result._brilemex.Value = clip.BrilemexId is { } i ? registry.Owners[i] : null;
            // Keys are owner indices, resolved through registry.Owners. Each Euler rotation is
            // converted back to a Rotation.
            foreach (KeyValuePair<int, List<EulerRotation>> p in clip.AvatarPoseOffsets)
            {
                result._poseOffsets.Add(registry.Owners[p.Key],
                    EnumerableExtensions.WrapSequence(p.Value.Select(r => Rotation.FromEulerRotation(r))));
            }

            result._positionOffset.Value = clip.PositionOffset;

            result._reachAnimations.AddRange(clip.ReachAnimations.Select(r => ReachTargetGroup.FromReachAnimation(r)));
            // Each group's loaded intervals are passed to ResolveOverlaps with the take length in
            // seconds.
            foreach (ReachTargetGroup m in result._reachAnimations)
            {
                EnvelopeBuilder.ResolveOverlaps(m.Intervals, result.TakeDurationSeconds);
            }

            return result;
        }

        public static RuntimeClip CreateFromTake(PlayableTake take, Brilemex fallbackAvatar)
        {
            // A missing In crops from frame 0. A missing Out crops to the end of the take.
            int croppedStart = take.In.GetValueOrDefault();
            int croppedEnd = take.Out ?? take.BundleFrame;
            // take.Playable supplies the frame rate. The avatar comes from the take, or from
            // fallbackAvatar when the take has none, and goes through the Avatar setter.
            return new RuntimeClip(take.Name, croppedStart, croppedEnd, new RecordingFlags(true), take,
                new float[BlendShapeTables.Count], take.Playable, null)
            {
                Avatar = take.Brilemex ?? fallbackAvatar
            };
        }

        public int CountPopulatedRegions()
        {
            // Returns 0 to 4: the number of regions holding at least one keyframe.
            int count = 0;
            SalientBundle2.Enumerator enumerator = _salientBundle.GetRegionEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Poses.Count > 0)
                {
                    count++;
                }
            }

            return count;
        }

        public void WritePose(int frame, FullHumanPose currentPose, IReadOnlyList<HumanBodyBones> bonesToCover)
        {
            // Needs an avatar because the whole operation runs on its PoseVisualizer rig.
            if (Avatar == null)
            {
                throw new InvalidOperationException();
            }

            // Snapshot the rig before and after applying currentPose, so that each part can be
            // taken from either snapshot.
            PoseSet originalPose = Avatar.PoseVisualizer.CapturePoseSnapshot();

            Avatar.PoseVisualizer.ApplyFullPose(currentPose);

            PoseSet animationOverlay = Avatar.PoseVisualizer.CapturePoseSnapshot();

            // When Spine is not covered, the new pose is re-expressed relative to its own anchor
            // and orientation, then placed at the original ones. This keeps the character where it
            // stood.
            if (!bonesToCover.Contains(HumanBodyBones.Spine))
            {
                animationOverlay = animationOverlay
                    .TransformRelative(new Pose(animationOverlay.Anchor, animationOverlay.Orientation))
                    .TransformBy(new Pose(originalPose.Anchor, originalPose.Orientation));
            }

            // Each field is taken from the new pose only when its governing bone is in
            // bonesToCover. For example, {Head} keeps only Spin from currentPose and restores
            // every other part from the original.
            animationOverlay.Orientation = bonesToCover.Contains(HumanBodyBones.Spine) ? animationOverlay.Orientation : originalPose.Orientation;
            animationOverlay.Anchor = bonesToCover.Contains(HumanBodyBones.Spine) ? animationOverlay.Anchor : originalPose.Anchor;
            animationOverlay.Spin = bonesToCover.Contains(HumanBodyBones.Head) ? animationOverlay.Spin : originalPose.Spin;
            animationOverlay.Offset = bonesToCover.Contains(HumanBodyBones.LeftLowerArm) ? animationOverlay.Offset : originalPose.Offset;
            animationOverlay.Grip = bonesToCover.Contains(HumanBodyBones.LeftHand) ? animationOverlay.Grip : originalPose.Grip;
            animationOverlay.Pivot = bonesToCover.Contains(HumanBodyBones.RightLowerArm) ? animationOverlay.Pivot : originalPose.Pivot;
            animationOverlay.Socket = bonesToCover.Contains(HumanBodyBones.RightHand) ? animationOverlay.Socket : originalPose.Socket;
            animationOverlay.Tip = bonesToCover.Contains(HumanBodyBones.LeftLowerLeg) ? animationOverlay.Tip : originalPose.Tip;
            animationOverlay.Palm = bonesToCover.Contains(HumanBodyBones.LeftFoot) ? animationOverlay.Palm : originalPose.Palm;
            animationOverlay.Knuckle = bonesToCover.Contains(HumanBodyBones.RightLowerLeg) ? animationOverlay.Knuckle : originalPose.Knuckle;
            animationOverlay.Thumb = bonesToCover.Contains(HumanBodyBones.RightFoot) ? animationOverlay.Thumb : originalPose.Thumb;

            // The mixed snapshot is applied to the rig first. Its full pose is then read back and
            // recorded as an undoable Body key edit at frame.
            Avatar.PoseVisualizer.ApplyPoseSnapshot(animationOverlay);

            UndoHistory.RunCommand(KeyEditCommand.CreateWithPoseOffset(this, SalientRegion.Body, frame,
                Avatar.PoseVisualizer.CaptureFullPose(), null));
        }

        public void RefreshFaceBlendShapes()
        {
            // Does nothing without an avatar, or if PoseOffsetMotion has never been assigned.
            if (Avatar == null)
            {
                return;
            }

            if (PoseOffsetMotion == null)
            {
                return;
            }

            // Rebuilds the motion with one sample time per Body keyframe, converting each keyframe
            // frame to seconds.
            PoseOffsetMotion = MotionClip.FromSamples(_salientBundle[SalientRegion.Body].Poses
                .Select(p => PoseTime(p)).ToArray());

            // Only keyframes with an EditedPose contribute. For each one, the rig's pose at that
            // time is captured, the edited pose is applied, and the Animator's result is captured.
            // Their difference is then stored at that time. The rig is left in the last applied
            // pose.
            foreach (PoseKeyframe pose in _salientBundle[SalientRegion.Body].Poses)
            {
                FullHumanPose? maybePose = pose.EditedPose;

                if (!maybePose.HasValue)
                {
                    continue;
                }

                float time = FrameRate.FramesToSeconds(pose.Frame);

                HumanoidIkRig rig = Avatar.PoseVisualizer;
                if (rig != null)
                {
                    HumanPoseSnapshot before = rig.CapturePose(this, time, false);
                    rig.ApplyFullPose(maybePose.Value);
                    HumanPoseSnapshot after = new HumanPoseSnapshot();
                    after.CaptureFromAnimator(rig.Animator);
                    PoseOffsetMotion.ApplyPose(time, HumanPoseOffset.Difference(before, after));
                }
            }

            // Once the offsets are rebuilt, curve fitting is restarted for every region.
            UpdateSalientStates();
        }

        public ReachTargetGroup[] BuildReachTargets(float farThreshold, float nearThreshold, float samplingProportion)
        {
            // Returns an empty array when the take has no foot contact data.
            FootContactSchedule contacts = Take.AnimationBundle.FootContacts;
            if (contacts == null)
            {
                return Array.Empty<ReachTargetGroup>();
            }

            // Builds one group for each foot from its contact list, spanning the whole take in
            // seconds. The result is not stored on the clip, so the caller must add it to
            // ReachTargets to take effect.
            ReachTargetGroup[] animations =
            {
                new ReachTargetGroup(ReachTarget.LeftFoot,
                    EnvelopeBuilder.CreateEnvelopes(contacts.LeftContacts, farThreshold, nearThreshold,
                        samplingProportion, TakeDurationSeconds, 0.5f)),
                new ReachTargetGroup(ReachTarget.RightFoot,
                    EnvelopeBuilder.CreateEnvelopes(contacts.RightContacts, farThreshold, nearThreshold,
                        samplingProportion, TakeDurationSeconds, 0.5f))
            };
            return animations;
        }

        public void ApplySalientPose(PoseKeyframe pose)
        {
            // Only the keyframe's frame is used. The recorded pose is whatever the avatar's rig
            // currently shows.
            UndoHistory.RunCommand(KeyEditCommand.CreateWithPoseOffset(this, SalientRegion.Body, pose.Frame,
                Avatar.PoseVisualizer.CaptureFullPose(), null));
        }

        public void UpdateSalientStates()
        {
            // For each of the four regions, any unfinished earlier task is cancelled first, so
            // that only one fit per region runs at a time. For example, with three Body keyframes
            // and one Face keyframe, Body is refitted and Face is only cancelled.
            PoseTracker.Reset();
            SalientBundle2.Enumerator enumerator = _salientBundle.GetRegionEnumerator();
            while (enumerator.MoveNext())
            {
                SalientRegionPoses regionPoses = enumerator.Current;
                // Looked up on every iteration. If no CurrentProject exists, nothing is cancelled,
                // and new tasks are created and stored but never enqueued.
                CurrentProject project = Object.FindAnyObjectByType<CurrentProject>();
                if (_fittingTasks.TryGetValue(regionPoses.Region, out CoroutineRunner2 task) && task != null &&
                    !task.HasFinished)
                {
                    project?.Layout.CancelTask(task);
                }

                // At least two keyframes are needed to fit a curve.
                if (regionPoses.Poses.Count > 1)
                {
                    CoroutineRunner2 fitting = CurveFitting.FitAnimation(this, regionPoses);
                    project?.Layout.EnqueueTask(fitting);
                    _fittingTasks[regionPoses.Region] = fitting;
                }
            }
        }

        public void DetachSalientStates()
        {
            // Same cancellation as UpdateSalientStates but starts no new tasks. The stored handles
            // stay in _fittingTasks.
            PoseTracker.Reset();
            SalientBundle2.Enumerator enumerator = _salientBundle.GetRegionEnumerator();
            while (enumerator.MoveNext())
            {
                SalientRegionPoses regionPoses = enumerator.Current;
                CurrentProject project = Object.FindAnyObjectByType<CurrentProject>();
                if (_fittingTasks.TryGetValue(regionPoses.Region, out CoroutineRunner2 task) && task != null &&
                    !task.HasFinished)
                {
                    project?.Layout.CancelTask(task);
                }
            }
        }

        public Serialization.Clip ToClip(IdIndexer context)
        {
            // Every referenced clip, take and avatar must already be in the indexer's maps,
            // including the neighbor clips and the keys of the pose offsets.
            Serialization.Clip clip = new Serialization.Clip
            {
                Id = context.ClipIndices[this],
                Name = _name.Value,
                CroppedStart = _croppedStart.Value,
                CroppedEnd = _croppedEnd.Value,
                RecordingSettings = _recordingSettings.ToSettings(),
                TakeReferenceId = context.TakeIndices[Take]
            };

            clip.BrilemexId = _brilemex.Value != null ? context.BrilemexIndices[_brilemex.Value] : null;
            clip.Begin = _begin.Value;
            clip.GroupIds = _neighborClips.Select(c => context.ClipIndices[c]).ToList();
            // Clips written here are always marked as not being poses.
            clip.IsPose = false;
            clip.RestingFaceBlendShapes = _restingFaceBlendShapes.ToArray();
            clip.ReachAnimations = _reachAnimations.Select(a => a.ToReachAnimation()).ToList();
            clip.SalientBody = _salientBundle[SalientRegion.Body].ToSalientAnimation();
            clip.SalientFace = _salientBundle[SalientRegion.Face].ToSalientAnimation();
            clip.SalientLeftFingers = _salientBundle[SalientRegion.LeftFingers].ToSalientAnimation();
            clip.SalientRightFingers = _salientBundle[SalientRegion.RightFingers].ToSalientAnimation();
            // Keyed by avatar index. Each rotation is stored in Euler form, mirroring the
            // conversion in FromClip.
            clip.AvatarPoseOffsets = _poseOffsets.ToDictionary(kvp => context.BrilemexIndices[kvp.Key],
                kvp => kvp.Value.Select(r => r.ToEulerRotation()).ToList());
            clip.PositionOffset = PositionOffset;
            clip.TransitionDuration = TransitionDuration;
            clip.ReachDuration = ReachDuration;
            clip.ReleaseDuration = ReleaseDuration;
            clip.IsCurveFittingEnabled = IsCurveFittingEnabled;

            return clip;
        }

        public void Dispose()
        {
            // Includes inactive objects, so cancellation can still reach a project that is
            // disabled.
            CurrentProject project = Object.FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
            // Walks the SalientRegion values numerically from Body to Face. Unlike
            // DetachSalientStates, it does not reset PoseTracker.
            for (SalientRegion region = SalientRegion.Body; region <= SalientRegion.Face; region++)
            {
                if (_fittingTasks.TryGetValue(region, out CoroutineRunner2 task) && task != null &&
                    !task.HasFinished)
                {
                    project?.Layout.CancelTask(task);
                }
            }
        }

        public bool OverlapsWith(RuntimeClip otherClip)
        {
            // Compares timeline spans from Begin to EndFrame, so only the cropped length counts,
            // not the full take.
            return new IndexRange(Begin, EndFrame).Overlaps(
                new IndexRange(otherClip.Begin, otherClip.EndFrame));
        }

        private bool OnFootLockChanged()
        {
            // A foot lock needs the take's contact data, plus reach groups for both the left foot
            // and the right foot.
            if (Take.AnimationBundle.FootContacts == null)
            {
                return false;
            }

            return _reachAnimations.Exists(static a => a.Target == ReachTarget.LeftFoot) &&
                   _reachAnimations.Exists(static a => a.Target == ReachTarget.RightFoot);
        }

        private void EnsureAvatarPoseOffsets()
        {
            // Adds 55 default rotations only for a non-null avatar that has no entry yet, so
            // existing offsets are never reset.
            if (Avatar != null && !_poseOffsets.ContainsKey(Avatar))
            {
                _poseOffsets.Add(Avatar, new TrackedList2<Rotation>(Enumerable.Range(0, 55)
                    .Select(_ => default(Rotation))));
            }
        }

        private float PoseTime(PoseKeyframe pose)
        {
            return FrameRate.FramesToSeconds(pose.Frame);
        }

        /// <summary>
        /// Holds the reach envelopes for one target. The target is fixed at construction, while the
        /// interval list is editable.
        /// </summary>
        public sealed class ReachTargetGroup
        {
            private readonly ReachTarget _target;

            private readonly TrackedList2<EnvelopeBuilder.Envelope> _intervals =
                new TrackedList2<EnvelopeBuilder.Envelope>();

            public ReachTarget Target => _target;

            public TrackedList2<EnvelopeBuilder.Envelope> Intervals => _intervals;

            public ReachTargetGroup(ReachTarget target)
            {
                _target = target;
            }

            public ReachTargetGroup(ReachTarget target, IEnumerable<EnvelopeBuilder.Envelope> intervals)
            {
                _target = target;
                Intervals.AddRange(intervals);
            }

            /// <summary>
            /// The copy gets its own interval list, filled with the source's elements.
            /// </summary>
            public ReachTargetGroup(ReachTargetGroup other) : this(other.Target)
            {
                Intervals.AddRange(other.Intervals);
            }

            public static ReachTargetGroup FromReachAnimation(ReachAnimation animation)
            {
                ReachTargetGroup group = new ReachTargetGroup(animation.Target);
                // Serialized From/To become the hold span, and TransitionFrom/TransitionTo become
                // the fade bounds. ToReachAnimation maps them back, so all four values round-trip.
                group.Intervals.AddRange(animation.Intervals.Select(i => new EnvelopeBuilder.Envelope
                {
                    HoldStart = i.From,
                    HoldEnd = i.To,
                    FadeInStart = i.TransitionFrom,
                    FadeOutEnd = i.TransitionTo
                }));
                return group;
            }

            public ReachAnimation ToReachAnimation()
            {
                return new ReachAnimation
                {
                    Target = Target,
                    Intervals = Intervals.Select(i => new IntervalWithTransition
                    {
                        From = i.HoldStart,
                        To = i.HoldEnd,
                        TransitionFrom = i.FadeInStart,
                        TransitionTo = i.FadeOutEnd
                    }).ToList()
                };
            }
        }

        /// <summary>
        /// Holds the keyframes of one region, kept in frame order by the constructors and by
        /// AddPose.
        /// </summary>
        public sealed class SalientRegionPoses
        {
            private readonly TrackedList2<PoseKeyframe> _poses;
            private readonly SalientRegion _region;

            public SalientRegionPoses(SalientRegion region) : this(region, new TrackedList2<PoseKeyframe>())
            {
            }

            public SalientRegionPoses(SalientRegionPoses other) : this(other.Region)
            {
                // The new list holds the same keyframe objects as the source.
                _poses.AddRange(other.Poses);
            }

            /// <summary>
            /// Sorts the given list in place and keeps that list itself, rather than a copy.
            /// </summary>
            private SalientRegionPoses(SalientRegion region, TrackedList2<PoseKeyframe> poses)
            {
                poses.Sort((a, b) => a.Frame.CompareTo(b.Frame));
                _region = region;
                _poses = poses;
            }

            public IReadOnlyList<PoseKeyframe> Poses => _poses;

            public SalientRegion Region => _region;

            public static SalientRegionPoses FromSalientAnimation(SalientAnimation animation)
            {
                return new SalientRegionPoses(animation.Type,
                    EnumerableExtensions.WrapSequence(animation.Poses.Select(p => PoseKeyframe.FromSalientPose(p))));
            }

            /// <summary>
            /// Re-sorts after every insert, so the list stays in frame order.
            /// </summary>
            public void AddPose(PoseKeyframe pose)
            {
                _poses.Add(pose);
                _poses.Sort((a, b) => a.Frame.CompareTo(b.Frame));
            }

            /// <summary>
            /// Appends without sorting. The order is only restored by a later AddPose.
            /// </summary>
            public void AddPoses(List<PoseKeyframe> poses)
            {
                _poses.AddRange(poses);
            }

            public void ClearPoses()
            {
                _poses.Clear();
            }

            public void RemovePose(PoseKeyframe pose)
            {
                _poses.Remove(pose);
            }

            public SalientAnimation ToSalientAnimation()
            {
                return new SalientAnimation
                {
                    Type = Region,
                    Poses = _poses.Select(p => p.ToSalientPose()).ToList()
                };
            }
        }

        /// <summary>
        /// Groups exactly four region pose sets and maps each SalientRegion to one of them.
        /// </summary>
        public sealed class SalientBundle2
        {
            private readonly SalientRegionPoses _body;
            private readonly SalientRegionPoses _face;
            private readonly SalientRegionPoses _leftFingers;
            private readonly SalientRegionPoses _rightFingers;

            /// <summary>
            /// Copies the references, so both bundles share the same four region objects.
            /// </summary>
            public SalientBundle2(SalientBundle2 other) : this(other.Body, other.Face, other.LeftFingers,
                other.RightFingers)
            {
            }

            public SalientBundle2(SalientRegionPoses body, SalientRegionPoses face, SalientRegionPoses leftFingers,
                SalientRegionPoses rightFingers)
            {
                _body = body;
                _face = face;
                _leftFingers = leftFingers;
                _rightFingers = rightFingers;
            }

            private SalientRegionPoses Body => _body;

            private SalientRegionPoses Face => _face;

            private SalientRegionPoses LeftFingers => _leftFingers;

            private SalientRegionPoses RightFingers => _rightFingers;

            public SalientRegionPoses this[SalientRegion region]
            {
                get
                {
                    switch (region)
                    {
                        case SalientRegion.Body:
                            return Body;
                        case SalientRegion.LeftFingers:
                            return LeftFingers;
                        case SalientRegion.RightFingers:
                            return RightFingers;
                        case SalientRegion.Face:
                            return Face;
                        default:
                            // Any value other than the four regions throws.
                            throw new ArgumentOutOfRangeException(nameof(region), region, null);
                    }
                }
            }

            public Enumerator GetRegionEnumerator()
            {
                return new Enumerator(this);
            }

            /// <summary>
            /// Visits the regions by casting 0 to 3 to SalientRegion, so those values must be the
            /// four regions the indexer accepts. MoveNext must be called before reading Current.
            /// </summary>
            public struct Enumerator
            {
                private readonly SalientBundle2 salientBundle;
                private int current;

                public Enumerator(SalientBundle2 salientBundle)
                {
                    this.salientBundle = salientBundle;
                    // Starts before the first region. Reading Current now would cast -1 and throw
                    // in the indexer.
                    current = -1;
                }

                public SalientRegionPoses Current => salientBundle[(SalientRegion)current];

                public bool MoveNext()
                {
                    // Returns true four times, then false from then on.
                    current++;
                    return current < 4;
                }
            }
        }
    }
}
