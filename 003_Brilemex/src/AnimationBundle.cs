using System;
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex
{
    /// <summary>An in-memory animation set.</summary>
    public sealed class
        AnimationSet : IDisposable // each type of animation is wrapped in observables for their respective updates
    {
        /// <summary>
        /// Each channel sits in its own StateCell, so assigning a property goes through the cell
        /// rather than a plain field; the string is the cell's name.
        /// </summary>
        private readonly StateCell<AudioTrack> audio = new StateCell<AudioTrack>(null, null, "Audio");
        private readonly StateCell<HumanMotionClip> body = new StateCell<HumanMotionClip>(null, null, "Body");
        private readonly StateCell<FootContactSchedule> footContacts = new StateCell<FootContactSchedule>(null, null, "FootContacts");
        private readonly StateCell<BlendShapeCurves> lipSync = new StateCell<BlendShapeCurves>(null, null, "LipSync");
        private readonly StateCell<FacePose> face = new StateCell<FacePose>(null, null, "Face");
        private readonly StateCell<VideoAnimationAsset> video = new StateCell<VideoAnimationAsset>(null, null, "Video");

        /// <summary>
        ///     Creates a new instance of the AnimationSet with the given frame rate.
        /// </summary>
        /// <param name="frameRate">The frame rate of this animation.</param>
        /// <param name="video">The video channel, or null if none.</param>
        /// <param name="audio">The audio channel, or null if none.</param>
        /// <param name="face">The face channel; an empty one is created if null.</param>
        /// <param name="lipSync">The lip sync channel, or null if none.</param>
        /// <param name="body">The body channel; an empty one is created if null.</param>
        /// <param name="footContacts">The foot contacts; empty ones are created if null.</param>
        /// <param name="preview">A preview body motion.</param>
        public AnimationSet(
            Timebase frameRate,
            VideoAnimationAsset video = null,
            AudioTrack audio = null,
            FacePose face = null,
            BlendShapeCurves lipSync = null,
            HumanMotionClip body = null,
            FootContactSchedule footContacts = null,
            HumanMotionClip preview = null)
        {
            FrameRate = frameRate;
            Video = video;
            Audio = audio;
            // Face, Body and FootContacts are never left null by the constructor, which is why
            // ToBundle calls them without a null check; assigning null later through the setters
            // would break that.
            Face = face ?? new FacePose();
            LipSync = lipSync;
            // The empty body clip takes the same frame rate as the set, so its timing matches
            // FrameRate.
            Body = body ?? new HumanMotionClip(frameRate);
            FootContacts = footContacts ?? new FootContactSchedule();
        }

        /// <summary>The current animation frame rate.</summary>
        public Timebase FrameRate { get; }

        /// <summary>The output audio.</summary>
        public AudioTrack Audio
        {
            get => audio.Value;
            set => audio.Value = value;
        }

        /// <summary>The configured body animation.</summary>
        public HumanMotionClip Body
        {
            get => body.Value;
            set => body.Value = value;
        }

        /// <summary>The configured foot contact info.</summary>
        public FootContactSchedule FootContacts
        {
            get => footContacts.Value;
            set => footContacts.Value = value;
        }

        /// <summary>The configured lip sync animation.</summary>
        public BlendShapeCurves LipSync
        {
            get => lipSync.Value;
            set => lipSync.Value = value;
        }

        /// <summary>The configured face animation.</summary>
        public FacePose Face
        {
            get => face.Value;
            set => face.Value = value;
        }

        /// <summary>The overlay video.</summary>
        public VideoAnimationAsset Video
        {
            get => video.Value;
            set => video.Value = value;
        }

        /// <summary>The longest duration of all channels, clamped to the video duration if there is a video.</summary>
        public float Duration
        {
            get
            {
                // Starting at zero means a set with no channels, or only empty ones, reports a
                // duration of 0.
                var result = 0f;
                result = Mathf.Max(result, Video?.DurationSeconds ?? 0f);
                result = Mathf.Max(result, Audio?.Length ?? 0f);
                result = Mathf.Max(result, Face?.Duration ?? 0f);
                result = Mathf.Max(result, LipSync?.Duration ?? 0f);
                result = Mathf.Max(result, Body?.GetDuration() ?? 0f);
                result = Mathf.Max(result, FootContacts?.Duration ?? 0f);

                // The video caps the total: with a 10 second video and a 12 second body clip,
                // Duration is 10, not 12.
                if (Video != null)
                {
                    result = Mathf.Min(Video.DurationSeconds, result);
                }

                return result;
            }
        }

        /// <summary>
        ///     Creates a new instance and populates the animations from bundle.
        /// </summary>
        /// <param name="bundle">The bundle from which animations will be sourced.</param>
        /// <param name="registry">The registry supplying the timing.</param>
        /// <returns>A new fully populated animation set.</returns>
        public static AnimationSet FromBundle(Serialization.AnimationBundle bundle, TrackRegistry registry)
        {
            // Timing comes from the registry, not the bundle, and the body clip is built with the
            // same value, so the set and its body agree on frame rate.
            var frameRate = registry.Timing;
            var video = bundle.Video != null ? VideoAnimationAsset.FromAnimation(bundle.Video) : null;
            var audio = bundle.Audio != null ? AudioTrack.FromAnimation(bundle.Audio) : null;
            var face = bundle.Face != null ? FacePose.FromAnimation(bundle.Face) : null;
            var lipSync = bundle.LipSync != null ? BlendShapeCurves.FromLipSyncAnimation(bundle.LipSync) : null;
            var body = bundle.Body != null ? HumanMotionClip.FromBodyAnimation(bundle.Body, registry.Timing) : null;
            var footContacts = bundle.FootContacts != null ? FootContactSchedule.FromAnimation(bundle.FootContacts) : null;
            // A channel missing from the bundle is passed as null; the constructor then fills
            // Face, Body and FootContacts with empty ones, while Video, Audio and LipSync stay
            // null.
            return new AnimationSet(frameRate, video, audio, face, lipSync, body, footContacts, null);
        }

        /// <summary>
        /// Only audio and video are released here; the other channels hold no resources that this
        /// method frees.
        /// </summary>
        public void Dispose()
        {
            Audio?.Dispose();
            Video?.Dispose();
        }

        /// <summary>
        /// Optional channels serialize as null when absent, while Face, Body and FootContacts are
        /// always written.
        /// </summary>
        public Serialization.AnimationBundle ToBundle()
        {
            return new Serialization.AnimationBundle
            {
                Video = Video?.ToAnimation(),
                Audio = Audio?.ToAnimation(),
                Face = Face.ToFaceAnimation(),
                LipSync = LipSync?.ToLipSyncAnimation(),
                Body = Body.ToBodyAnimation(),
                FootContacts = FootContacts.ToAnimation(),
            };
        }
    }
}
