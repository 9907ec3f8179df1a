/*
 * Stores a humanoid motion as keyed curves: one AnimationCurve per human muscle, plus
 * position-and-rotation tracks for the body root, both feet and both hands. Poses are recorded
 * through SampleInto, which Sample and ApplyToAnimator call; it appends keys at a time and clears
 * the cached frame intervals, and Reset reorders every curve's keys and also clears that cache.
 * The Evaluate overloads read the curves back into a HumanPose and optional foot and hand poses.
 * Intervals groups the body's X-position keys into runs of consecutive frames and caches them, and
 * Has tests a time against that list.
 */
using System.Linq;
using System.Collections.Generic;
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex
{
    public sealed class HumanMotionClip : IAnimationTrack
    {
        /// <summary>
        /// Used only by Has and Intervals to round key times to whole frames; adding keys and
        /// evaluating curves use times as given.
        /// </summary>
        private readonly Timebase frameRate;
        /// <summary>The body and dofs animations.</summary>
        private AnimationCurve[] muscles;
        /// <summary>Transform of the skeleton.</summary>
        private readonly PoseTrack body, leftFoot, rightFoot, leftHand, rightHand;

        // Cache for `Intervals`.
        private List<IndexRange> intervals;
        
        public HumanMotionClip(
            Timebase frameRate)
        {
            this.frameRate = frameRate;
            // One empty curve per muscle, so SampleInto and Evaluate can index every muscle from
            // the start.
            this.muscles = new AnimationCurve[HumanTrait.MuscleCount];
            for (var i = 0; i < this.muscles.Length; i++)
                this.muscles[i] = new AnimationCurve();
            this.body = new(); this.leftFoot = new(); this.rightFoot = new(); this.leftHand = new(); this.rightHand = new();
        }
        public HumanMotionClip(
            Timebase frameRate,
            AnimationCurve[] muscles,
            PoseTrack body,
            PoseTrack leftFoot, PoseTrack rightFoot, PoseTrack leftHand, PoseTrack rightHand)
        {
            this.frameRate = frameRate;

            // The array is kept by reference, not copied; Evaluate indexes it up to
            // HumanTrait.MuscleCount, so it must hold at least that many curves.
            this.muscles = muscles;

            this.body = body; this.leftFoot = leftFoot; this.rightFoot = rightFoot; this.leftHand = leftHand; this.rightHand = rightHand;
        }

        // Getters

        public Timebase FrameRate => this.frameRate;
        public PoseTrack Body => this.body;
        public PoseTrack LeftFoot => this.leftFoot;
        public PoseTrack RightFoot => this.rightFoot;
        public PoseTrack LeftHand => this.leftHand;
        public PoseTrack RightHand => this.rightHand;
        public AnimationCurve[] Muscles { get => this.muscles; private set => this.muscles = value; }

        // Manipulations

        public static HumanMotionClip FromBodyAnimation(BodyAnimation animation, Timebase frameRate)
        {
            // The muscle curves are shared with the BodyAnimation by reference; only the five pose
            // animations are converted into new tracks.
            return new HumanMotionClip(
                frameRate, animation.Muscles,
                PoseTrack.FromPoseAnimation(animation.Body),
                PoseTrack.FromPoseAnimation(animation.LeftFoot),
                PoseTrack.FromPoseAnimation(animation.RightFoot),
                PoseTrack.FromPoseAnimation(animation.LeftHand),
                PoseTrack.FromPoseAnimation(animation.RightHand)
            );
        }
        public void ApplyToAnimator(float time, Animator animator, HumanPose pose)
        {
            // Records a key rather than driving the animator: the animator only supplies the four
            // IK goal poses for the given pose, and these are keyed alongside it at time.
            SampleInto(time, pose,
                AvatarIKPoseUtility.GetIKPoseForGoal(animator, AvatarIKGoal.LeftFoot, pose),
                AvatarIKPoseUtility.GetIKPoseForGoal(animator, AvatarIKGoal.RightFoot, pose),
                AvatarIKPoseUtility.GetIKPoseForGoal(animator, AvatarIKGoal.LeftHand, pose),
                AvatarIKPoseUtility.GetIKPoseForGoal(animator, AvatarIKGoal.RightHand, pose));
        }
        public void Sample(float time, FullHumanPose pose)
        {
            // Keys every part of the full pose at time, with hands and feet taken from the pose's
            // own fields.
            SampleInto(time, pose.body, pose.leftFoot, pose.rightFoot, pose.leftHand, pose.rightHand);
        }
        /// <summary>
        /// Manually adds frame by passing in what values you want the animation clip to be at that frame.
        /// </summary>
        public void SampleInto(float time, HumanPose h, Pose lF, Pose rF, Pose lH, Pose rH)
        {
            // New keys change which frames exist, so the cached intervals are dropped and rebuilt
            // on the next Intervals call.
            intervals = null;
            
            // Requires h.muscles to hold at least as many values as there are muscle curves.
            for (var i = 0; i < this.muscles.Length; i++)
                CurveKeyUtility.AddKey(this.muscles[i], time, h.muscles[i]);

            // The root track is keyed from the pose's body position and rotation; the four limb
            // tracks take whole Pose values.
            body.AddKey(time, h.bodyPosition, h.bodyRotation);
            leftFoot.AddPose(time, lF);
            rightFoot.AddPose(time, rF);
            leftHand.AddPose(time, lH);
            rightHand.AddPose(time, rH);
        }
        public void Reset()
        {
            intervals = null;

            // Reorders each curve's keys; IncludeMaxTime and Intervals read keys in stored order,
            // taking the last key as the latest and skipping frames that do not follow the
            // previous one.
            for (var i = 0; i < this.muscles.Length; i++)
                CurveKeyUtility.SortKeys(this.muscles[i]);

            body.SortKeys();
            leftFoot.SortKeys();
            rightFoot.SortKeys();
            leftHand.SortKeys();
            rightHand.SortKeys();
        }
        public HumanMotionClip Clone()
        {
            // Each muscle curve is rebuilt from its key array, so the copy has its own curve
            // objects; the tracks use their own Clone, and the copy's interval cache starts empty.
            return new HumanMotionClip(FrameRate, this.muscles.Select(c => new AnimationCurve() { keys = c.keys }).ToArray(),
                this.body.Clone(),
                this.leftFoot.Clone(),
                this.rightFoot.Clone(),
                this.leftHand.Clone(),
                this.rightHand.Clone()
            );
        }
        public float GetDuration()
        {
            var time = 0f;  // Zero is given if no indices exist.

            // The duration is the latest final-key time across all muscles and each track's X
            // position curve; for example, muscles ending at 2.0 and body X ending at 3.5 give
            // 3.5.
            for (var i = 0; i < this.muscles.Length; i++)
                time = IncludeMaxTime(time, this.muscles[i]);

            time = IncludeMaxTime(time, this.body.PositionCurve.X);
            time = IncludeMaxTime(time, this.leftFoot.PositionCurve.X);
            time = IncludeMaxTime(time, this.rightFoot.PositionCurve.X);
            time = IncludeMaxTime(time, this.leftHand.PositionCurve.X);
            time = IncludeMaxTime(time, this.rightHand.PositionCurve.X);

            return time;
        }

        // Sampling

        public void Evaluate(float frame, ref HumanPose pose)
        {
            // A pose with no muscle array gets one sized to HumanTrait.MuscleCount; an existing
            // array must be at least that long.
            if (pose.muscles == null)
                pose.muscles = new float[HumanTrait.MuscleCount];

            // frame is passed straight to the curves as their time value, with no frame-rate
            // conversion.
            pose.bodyPosition = this.body.EvaluatePosition(frame);
            pose.bodyRotation = this.body.EvaluateRotation(frame);

            for (var i = 0; i < HumanTrait.MuscleCount; i++)
                pose.muscles[i] = this.muscles[i].Evaluate(frame);
        }
        public void Evaluate(float frame, ref HumanPose pose, out Pose left_foot, out Pose right_foot)
        {
            pose.bodyPosition = this.body.EvaluatePosition(frame);
            pose.bodyRotation = this.body.EvaluateRotation(frame);

            if (pose.muscles == null)
                pose.muscles = new float[HumanTrait.MuscleCount];
            for (var i = 0; i < HumanTrait.MuscleCount; i++)
                pose.muscles[i] = this.muscles[i].Evaluate(frame);

            // Only the feet are sampled in this overload; the hand tracks are not read.
            left_foot = new Pose(this.leftFoot.EvaluatePosition(frame), this.leftFoot.EvaluateRotation(frame));
            right_foot = new Pose(this.rightFoot.EvaluatePosition(frame), this.rightFoot.EvaluateRotation(frame));
        }
        public void Evaluate(float frame, ref HumanPose pose, out Pose left_hand, out Pose right_hand, out Pose left_foot, out Pose right_foot)
        {
            pose.bodyPosition = this.body.EvaluatePosition(frame);
            pose.bodyRotation = this.body.EvaluateRotation(frame);

            if (pose.muscles == null)
                pose.muscles = new float[HumanTrait.MuscleCount];
            for (var i = 0; i < HumanTrait.MuscleCount; i++)
                pose.muscles[i] = this.muscles[i].Evaluate(frame);

            left_foot = new Pose(this.leftFoot.EvaluatePosition(frame), this.leftFoot.EvaluateRotation(frame));
            right_foot = new Pose(this.rightFoot.EvaluatePosition(frame), this.rightFoot.EvaluateRotation(frame));
            left_hand = new Pose(this.leftHand.EvaluatePosition(frame), this.leftHand.EvaluateRotation(frame));
            right_hand = new Pose(this.rightHand.EvaluatePosition(frame), this.rightHand.EvaluateRotation(frame));
        }

        public void EvaluateFull(float frame, ref FullHumanPose pose)
        {
            // Arguments follow the signature's order of hands before feet, so each out value lands
            // in the matching field of the full pose.
            Evaluate(frame, ref pose.body, out pose.leftHand, out pose.rightHand, out pose.leftFoot, out pose.rightFoot);
        }

        public HumanMotionClip Splice(float start, float end, HumanMotionClip source)
        {
            // The result is built on a clone with fresh muscle curves, so this clip's muscle
            // curves are not modified.
            var clone = this.Clone();

            var muscles = new AnimationCurve[HumanTrait.MuscleCount];
            for (var i = 0; i < muscles.Length; i++)
            {
                var c = new UnityEngine.AnimationCurve();
                var keys = new List<Keyframe>();
                // Keys in the half-open range [start, end) are dropped from the copy and replaced
                // by the source's keys in that range; with start 1 and end 2, a key at 2.0 is kept
                // from this clip and one at 1.0 comes from source.
                foreach (var k in clone.muscles[i].keys)
                    if (!(k.time >= start && k.time < end))
                        keys.Add(k);
                foreach (var k in source.muscles[i].keys)
                    if (k.time >= start && k.time < end)
                        keys.Add(k);
                c.keys = keys.ToArray();
                muscles[i] = c;
            }
            clone.muscles = muscles;

            // Each track is spliced by its own AppendTrackRange over the same start and end.
            clone.body.AppendTrackRange(start, end, source.body);
            clone.leftFoot.AppendTrackRange(start, end, source.leftFoot);
            clone.rightFoot.AppendTrackRange(start, end, source.rightFoot);
            clone.leftHand.AppendTrackRange(start, end, source.leftHand);
            clone.rightHand.AppendTrackRange(start, end, source.rightHand);

            return clone;
        }
        public BodyAnimation ToBodyAnimation()
        {
            // Muscles is handed over by reference, so keys later added to this clip also appear in
            // the returned animation's curves.
            return new BodyAnimation()
            {
                Muscles = this.muscles,
                Body = this.body.ToPoseAnimation(),
                LeftFoot = this.leftFoot.ToPoseAnimation(),
                RightFoot = this.rightFoot.ToPoseAnimation(),
                LeftHand = this.leftHand.ToPoseAnimation(),
                RightHand = this.rightHand.ToPoseAnimation()
            };
        }

        // Computation

        private static float IncludeMaxTime(float time, AnimationCurve curve)
        {
            // An empty curve leaves the running maximum unchanged, which is how a clip with no
            // keys yields zero.
            if (curve.length <= 0) return time;
            // The final key is taken as the curve's end time.
            return Mathf.Max(curve[curve.length - 1].time, time);
        }

        // Queries

        /// <summary>Frame exists within one of our intervals.</summary>
        public bool Has(float time)
        {
            var intervals = Intervals();
            
            // No intervals means there aren't any frames.
            if (intervals.Count == 0)
                return false;
            
            // time is rounded to a whole frame with the clip's frame rate before comparison.
            var frame = FrameRate.RoundToFrames(time);
            for (var interval = 0;
                interval < intervals.Count;
                interval++)
            {
                var format = intervals[interval];
                // Intervals come in ascending order, so once an interval starts past the frame no
                // later one can hold it and the search stops.
                if (format.Contains(frame))
                    return true;
                else if (format.From > frame)
                    return false;
            }
            return false;
        }
        /// <summary>
        /// Only the body's X position curve is checked; the same curve defines Intervals.
        /// </summary>
        public bool Any() => Body.PositionCurve.X.length > 0;
        /// <summary>The intervals in which the animation has keys.</summary>
        public List<IndexRange> Intervals()
        {
            // The cached list is returned itself until SampleInto or Reset clears it.
            if (this.intervals != null)
                return this.intervals;

            var intervals = new List<IndexRange>();

            // Collect intervals.

            Keyframe[] keys = body.PositionCurve.X.keys;
            // With no body keys the empty list is returned without being cached, so it is rebuilt
            // on each call.
            if (keys.Length == 0) return intervals;

            int? start = null;
            int lastFrame = int.MinValue;

            foreach (var k in keys)
            {
                // Each key time is rounded to a frame; a frame not greater than the last one kept,
                // such as a duplicate after rounding or an out-of-order key, is ignored.
                int frame = FrameRate.RoundToFrames(k.time);

                if (start == null)
                {
                    start = frame;
                    lastFrame = frame;
                }
                else if (frame > lastFrame)
                {
                    // Consecutive frames extend the current run and a gap closes it; for example,
                    // frames 0, 1, 2, 5, 6 give ranges (0, 3) and (5, 7), the second value being
                    // one past the last frame.
                    if (frame == lastFrame + 1)
                    {
                        lastFrame = frame;
                    }
                    else
                    {
                        // Gap in entries - create new interval
                        intervals.Add(new IndexRange(start.Value, lastFrame + 1));
                        start = frame;
                        lastFrame = frame;
                    }
                }
            }
            // Add final interval
            intervals.Add(new IndexRange(start.Value, lastFrame + 1));

            // Stored so that later calls, including those from Has, reuse it until keys change.
            this.intervals = intervals;

            return intervals;
        }
    }
}
