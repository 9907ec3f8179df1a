/*
 * Records an avatar's animation from timeline playback into a PoseSample, which holds per-frame
 * poses, body rotation curves in a BoneSampler, and face blend-shape weight curves, along with
 * timing, duration and a label. The three factory methods each seek playback one frame at a time,
 * read the visualizer's pose and face rig, and add keys at a time measured from the first recorded
 * frame. RecordClip covers one clip clamped to the in/out range. RecordRelative covers the whole
 * in/out range and can realign the start and prepend a T-pose frame. CaptureTPose takes a single
 * rest frame. When curve fitting applies, body keys come from a CurveRetargeter instead of
 * per-frame sampling, and MakeCumulative smooths rotation channels only when no fitting happened.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex;

/// <summary>
/// Immutable result of a recording, built only through its static factory methods.
/// </summary>
public sealed class PoseSample {
    /// <summary>
    /// Pairs of blend-shape name and weight curve; RecordRelative leaves this empty when no
    /// overlapping clip records face data.
    /// </summary>
    public List<(string name, AnimationCurve curve)> Curves { get; private set; }
    public BoneSampler Poses { get; private set; }
    public float Duration { get; private set; }
    public Timebase Timing { get; private set; }
    /// <summary>
    /// Raw per-frame captures; RecordClip leaves this empty when curve fitting is used.
    /// </summary>
    public List<PoseFrame2> Frames { get; private set; }
    /// <summary>
    /// Clip name, "T-Pose", or null for RecordRelative.
    /// </summary>
    [CanBeNull] public string Label { get; private set; }

    /// <summary>
    /// The recorded range is the clip clamped to the playback in/out points. For example, a clip
    /// spanning frames 10 to 100 with In 20 and no Out records frames 20 through 100 inclusive: 81
    /// frames, with a Duration of 80 frames.
    /// </summary>
    public static PoseSample RecordClip(Brilemex ik, TimelinePlayback playback, RuntimeClip clip) {
        var timebase = playback.Converter;

        var rangeStart = playback.State.In;
        var rangeEnd   = playback.State.Out;
        var start      = rangeStart.HasValue && clip.Begin < rangeStart.Value ? rangeStart.Value : clip.Begin;
        var end        = rangeEnd.HasValue && clip.EndFrame > rangeEnd.Value ? rangeEnd.Value : clip.EndFrame;
        playback.TrySeekFrame(start, false);

        var faceRig    = ik.PoseVisualizer.FaceRig;
        var faceCurves = faceRig.MatchedShapeNames.Select(name => (name, curve: new AnimationCurve())).ToList();

        var animator = ik.PoseVisualizer.Animator;
        var pelvis   = animator.GetBoneTransform(HumanBodyBones.Hips);
        while (pelvis.parent != animator.transform) {
            pelvis = pelvis.parent;
        }

        // Fitting needs both a populated salient region and the clip's fitting switch; otherwise
        // every frame is sampled directly.
        var fitCurves = clip.CountPopulatedRegions() != 0 && clip.IsCurveFittingEnabled;

        BoneSampler sampler;
        if (fitCurves) {
            var retargeter = new CurveRetargeter(Quality.Medium, CoordinateConvention.Alternate());
            var buffers    = new List<CurveFitting.BoneTrackBuffer>();
            var regions    = clip.SalientBundle.GetRegionEnumerator();
            while (regions.MoveNext()) {
                var region = regions.Current;
                if (region.Poses.Count != 0) {
                    // The empty loop exists only to run the enumerator to completion, which does
                    // the reduction. Bounds are made clip-local by subtracting ClipStartOffset, so
                    // start 20 with offset 10 becomes 10.
                    foreach (var _ in CurveFitter.ReducePoses(clip, start - clip.ClipStartOffset, end - clip.ClipStartOffset, region, retargeter, buffers)) {
                    }
                }
            }
            // The sampler is built from the fitted retargeter, which is why the frame loop below
            // skips body capture in this branch.
            sampler = BoneSampler.Create(animator, retargeter);
        } else {
            sampler = new BoneSampler(animator);
        }

        var frames = new List<PoseFrame2>();
        // The end bound is inclusive here, unlike RecordRelative's exclusive bound.
        for (var frame = start; frame < end + 1; frame++) {
            var time = timebase.FramesToSeconds(frame - start);
            playback.State.SetCurrentFrame(frame);
            playback.TrySeekFrame(frame, false);

            // Face keys are added on every frame, but body frames only without fitting.
            if (!fitCurves) {
                frames.Add(PoseFrame2.Capture(time, ik.PoseVisualizer.PoseHandler, animator));
                sampler.Sample(time, ik.PoseVisualizer);
            }

            foreach (var (name, curve) in faceCurves) {
                curve.AddKey(time, faceRig.GetWeightByName(name));
            }
        }

        // Smoothing applies only to directly sampled channels; fitted curves are left as produced.
        if (!fitCurves) {
            foreach (var channel in sampler.RotationChannels) {
                MakeCumulative(channel);
            }
        }

        return new PoseSample {
            Poses    = sampler,
            Timing   = playback.Converter,
            Duration = playback.Converter.FramesToSeconds(end - start),
            Curves   = faceCurves,
            Frames   = frames,
            Label    = clip.Name
        };
    }

    /// <summary>
    /// With no In point, start is frame 0. With no Out point, end is the timeline Duration, and
    /// that end frame itself is excluded.
    /// </summary>
    public static PoseSample RecordRelative(Brilemex ik, TimelinePlayback playback) {
        var timebase = playback.Converter;
        var start    = playback.State.In.GetValueOrDefault();
        var end      = playback.State.Out ?? playback.State.Duration;

        var visualizer = ik.PoseVisualizer;
        var animator   = visualizer.Animator;

        // Resetting the pose gives the T-pose hips reference; seeking to start then gives the
        // first recorded hips.
        visualizer.ResetPose(0);
        var hips      = animator.GetBoneTransform(HumanBodyBones.Hips);
        var tPoseHips = new Pose(hips.position, hips.rotation);

        playback.TrySeekFrame(start, false);
        var firstHips = new Pose(hips.position, hips.rotation);

        // Headings are flattened onto the ground plane so that only yaw is compared; a zero-length
        // result, such as hips facing straight up, falls back to no rotation.
        var tPoseForward = Vector3.ProjectOnPlane(tPoseHips.forward, Vector3.up);
        var firstForward = Vector3.ProjectOnPlane(firstHips.forward, Vector3.up);

        // Moves the first recorded frame onto the T-pose origin and heading.
        var origin = Settings.ExportWithOriginBasedOnFirstFrame
                   ? new Pose(Vector3.ProjectOnPlane(tPoseHips.position, Vector3.up) - Vector3.ProjectOnPlane(firstHips.position, Vector3.up),
                              tPoseForward.magnitude == 0f || firstForward.magnitude == 0f
                                  ? Quaternion.identity
                                  : Quaternion.Euler(0f, Vector2.SignedAngle(new Vector2(firstForward.x, firstForward.z), new Vector2(tPoseForward.x, tPoseForward.z)), 0f))
                   : Pose.identity;

        var faceRig    = visualizer.FaceRig;
        // Face curves are created only when a sampling track has an overlapping clip for this
        // avatar with face data and face recording enabled; otherwise the empty list makes every
        // face loop a no-op.
        var faceCurves = UsedByMorphTimeline(playback, ik, start, end)
                       ? faceRig.MatchedShapeNames.Select(name => (name, curve: new AnimationCurve())).ToList()
                       : new List<(string name, AnimationCurve curve)>();

        var pelvis = animator.GetBoneTransform(HumanBodyBones.Hips);
        while (pelvis.parent != animator.transform) {
            pelvis = pelvis.parent;
        }

        // This gates only the T-pose lead frame; the frame loop samples the body regardless.
        var recordBody  = UsedByConstraintTimeline(playback, ik, start, end);
        var frames      = new List<PoseFrame2>();
        var sampler     = new BoneSampler(animator);
        // Keyed by region, so each region's take is reduced once and reused on later frames.
        var retargeters = new Dictionary<RuntimeClip.SalientRegionPoses, CurveRetargeter>();

        if (Settings.ExportStartWithTPose) {
            visualizer.ResetPose(0);
            if (recordBody) {
                frames.Add(PoseFrame2.Capture(0f, visualizer.PoseHandler, animator));
                sampler.Sample(0f, visualizer);
            }

            foreach (var (name, curve) in faceCurves) {
                curve.AddKey(0f, faceRig.GetWeightByName(name));
            }
        }

        var fitted = false;
        for (var frame = start; frame < end; frame++) {
            // For example, with start 20 and a lead frame, frame 20 is keyed at
            // FramesToSeconds(1).
            var time = timebase.FramesToSeconds(frame - start + (Settings.ExportStartWithTPose ? 1 : 0));
            playback.State.SetCurrentFrame(frame);
            // A frame that fails to seek adds no keys at all, face keys included.
            if (!playback.TrySeekFrame(frame, false)) {
                continue;
            }

            var root = animator.GetBoneTransform(HumanBodyBones.Hips);
            // The heading turn pivots about the first-frame hips, then the offset moves them onto
            // the T-pose position.
            root.position = origin.rotation * (root.position - firstHips.position) + firstHips.position + origin.position;
            root.rotation = origin.rotation * root.rotation;

            ClipMix? recordedMix = null;
            // When several tracks qualify, the last one whose first clip records any human bone
            // wins.
            foreach (var track in playback.State.Tracks) {
                // Tracks are sampled at absolute timeline time, not at the relative recording
                // time.
                var mix = track.GetSampleAtTime(timebase.FramesToSeconds(frame));
                if (mix.FirstClip.HasValue && mix.FirstClip.Value.Clip.RecordingSettings.HumanBoneFlags.Exists(b => b)) {
                    recordedMix = mix;
                }
            }

            // Fitted keys are used only for a single unblended clip with populated regions and
            // fitting enabled; a blend falls through to direct sampling.
            if (recordedMix is { FirstClip: { } timed, SecondBlend: null } &&
                timed.Clip.CountPopulatedRegions() > 0 && timed.Clip.IsCurveFittingEnabled) {
                var clip    = timed.Clip;
                var buffers = new List<CurveFitting.BoneTrackBuffer>();
                var regions = clip.SalientBundle.GetRegionEnumerator();
                while (regions.MoveNext()) {
                    var region = regions.Current;
                    if (region.Poses.Count == 0) {
                        continue;
                    }

                    // The first frame that touches a region reduces the clip's entire take, from 0
                    // to TakeDuration.
                    if (!retargeters.ContainsKey(region)) {
                        retargeters[region] = new CurveRetargeter(Quality.Medium, CoordinateConvention.Alternate());
                        foreach (var _ in CurveFitter.ReducePoses(clip, 0, clip.TakeDuration, region, retargeters[region], buffers)) {
                        }
                    }

                    // Keys are added only on frames matching a reduced pose's clip-local frame, so
                    // fitted curves are sparse.
                    var clipFrame = frame - clip.ClipStartOffset;
                    for (var key = 0; key < region.Poses.Count; key++) {
                        if (region.Poses[key].Frame == clipFrame) {
                            retargeters[region].AddKeys(time, key, sampler);
                            fitted = true;
                            break;
                        }
                    }
                }
            } else {
                var pose = new HumanPose();
                visualizer.PoseHandler.GetHumanPose(ref pose);
                frames.Add(PoseFrame2.Create(time, animator, pose));
                sampler.Sample(time, visualizer);
            }

            foreach (var (name, curve) in faceCurves) {
                curve.AddKey(time, faceRig.GetWeightByName(name));
            }
        }

        // A single fitted frame disables smoothing for the whole sample, including its directly
        // sampled frames.
        if (!fitted) {
            foreach (var channel in sampler.RotationChannels) {
                MakeCumulative(channel);
            }
        }

        // Duration spans end minus start frames and does not count the T-pose lead frame.
        return new PoseSample {
            Poses    = sampler,
            Timing   = timebase,
            Duration = timebase.FramesToSeconds(end - start),
            Curves   = faceCurves,
            Frames   = frames,
            Label    = null
        };
    }

    /// <summary>
    /// Records one rest-pose frame at time 0, with a duration of one frame of the given timebase.
    /// </summary>
    public static PoseSample CaptureTPose(Brilemex ik, Timebase timebase) {
        var faceRig    = ik.PoseVisualizer.FaceRig;
        var faceCurves = faceRig.MatchedShapeNames.Select(name => (name, curve: new AnimationCurve())).ToList();

        var animator = ik.PoseVisualizer.Animator;
        var pelvis   = animator.GetBoneTransform(HumanBodyBones.Hips);
        while (pelvis.parent != animator.transform) {
            pelvis = pelvis.parent;
        }

        var frames  = new List<PoseFrame2>();
        var sampler = new BoneSampler(animator);

        var pose = new HumanPose();
        ik.PoseVisualizer.ResetPose(0);
        ik.PoseVisualizer.PoseHandler.GetHumanPose(ref pose);
        frames.Add(PoseFrame2.Create(0f, animator, pose));
        sampler.Sample(0f, ik.PoseVisualizer);

        foreach (var (name, curve) in faceCurves) {
            curve.AddKey(0f, faceRig.GetWeightByName(name));
        }

        return new PoseSample {
            Poses    = sampler,
            Timing   = timebase,
            Duration = timebase.FramesToSeconds(1),
            Curves   = faceCurves,
            Frames   = frames,
            Label    = "T-Pose"
        };
    }

    /// <summary>
    /// Each key from index 1 onward becomes the average of the running aggregate and its own
    /// sample, and key 0 stays unchanged. For keys A, B and C, key 1 becomes avg(A,B) and key 2
    /// becomes avg(avg(A,B),C). Fewer than two keys on CurveX leaves the curves untouched.
    /// </summary>
    public static void MakeCumulative([NotNull] RotationCurves curves) {
        if (curves.CurveX.length < 2) {
            return;
        }

        var aggregate = curves.GetSampleAtKey(0);
        for (var i = 1; i < curves.CurveX.length; i++) {
            aggregate = RotationMath.AverageRotation(aggregate, curves.GetSampleAtKey(i));
            curves.SetSampleAtKey(i, aggregate);
        }
    }

    /// <summary>
    /// True when all three axes have the same key count and every Y and Z key time exactly equals
    /// some X key time; float times are compared for exact equality.
    /// </summary>
    static bool HasUniformKeys([NotNull] RotationCurves curves) {
        if (curves.CurveX.length != curves.CurveY.length || curves.CurveX.length != curves.CurveZ.length) {
            return false;
        }

        var times = new HashSet<float>();

        for (var i = 0; i < curves.CurveX.length; i++) {
            times.Add(curves.CurveX[i].time);
        }

        for (var i = 0; i < curves.CurveY.length; i++) {
            if (!times.Contains(curves.CurveY[i].time)) {
                return false;
            }
        }

        for (var i = 0; i < curves.CurveZ.length; i++) {
            if (!times.Contains(curves.CurveZ[i].time)) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Only the first overlapping clip for this avatar that has face data decides the result. The
    /// overlap test excludes touching edges: a clip ending at frame 20 does not overlap a range
    /// starting at 20.
    /// </summary>
    static bool UsedByMorphTimeline([NotNull] TimelinePlayback playback, [NotNull] Brilemex ik, int start, int end) {
        foreach (var track in playback.State.Tracks) {
            if (!track.Sampling) continue;

            foreach (var clip in track.Clips) {
                if (clip.Avatar == ik && clip.EndFrame > start && clip.Begin < end && clip.Take.AnimationBundle.Face != null) {
                    return clip.RecordingSettings.Face;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Same search as UsedByMorphTimeline, using body data and requiring that at least one human
    /// bone flag is set.
    /// </summary>
    static bool UsedByConstraintTimeline([NotNull] TimelinePlayback playback, [NotNull] Brilemex ik, int start, int end) {
        foreach (var track in playback.State.Tracks) {
            if (!track.Sampling) continue;

            foreach (var clip in track.Clips) {
                if (clip.Avatar == ik && clip.EndFrame > start && clip.Begin < end && clip.Take.AnimationBundle.Body != null) {
                    return clip.RecordingSettings.HumanBoneFlags.Exists(b => b);
                }
            }
        }

        return false;
    }
}
