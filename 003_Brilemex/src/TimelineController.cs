/*
 * Holds the playback state of a timeline in named state cells: current time, an optional in/out
 * frame range, play, loop and buffering flags, an attached video with its mocap link, plus tracked
 * lists of tracks and annotations. Playing and Duration are derived cells computed from other
 * state: Playing from ShouldPlay and Buffering, Duration from clip end frames on sampling tracks.
 * Seeks go through SetCurrentTime, which clamps and raises Sought, while Advance steps time and
 * raises Playback. FromSerialized and ToSerialized convert to and from the serialization model,
 * carrying tracks, annotations, current time and the in/out range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brilemex.Serialization;
namespace Brilemex
{
    public sealed class TimelineController : IDisposable, IVideoPlayback
    {
        private readonly StateCell<int?> _in = new StateCell<int?>(default(int?), null, "Timeline.In");
        private readonly StateCell<int?> _out = new StateCell<int?>(default(int?), null, "Timeline.Out");
        private readonly StateCell<float> _currentTime = new StateCell<float>(0f, null, "Timeline.CurrentTime");
        private readonly StateCell<bool> _shouldPlay = new StateCell<bool>(false, null, "Timeline.ShouldPlay");
        private readonly StateCell<bool> _loop = new StateCell<bool>(false, null, "Timeline.Loop");
        private readonly StateCell<bool> _buffering = new StateCell<bool>(false, null, "Timeline.Buffering");
        private readonly TrackedList2<FrameAnnotation> _annotations = new TrackedList2<FrameAnnotation>();
        private readonly TrackedList2<TimelineTrack> _tracks = new TrackedList2<TimelineTrack>();
        private readonly StateCell<VideoAnimationAsset> _video = new StateCell<VideoAnimationAsset>(null, null, "Timeline.Video");
        private readonly StateCell<float> _videoTime = new StateCell<float>(0f, null, "Timeline.VideoTime");
        private readonly StateCell<Skeleton?> _videoMocapId = new StateCell<Skeleton?>(default(Skeleton?), null, "Timeline.VideoMocap");
        private readonly StateCell<TimelineTrack> _videoMocapTrack = new StateCell<TimelineTrack>(null, null, "Timeline.VideoMocap");
        /// <summary>
        /// Built in the constructor, like _duration, because its compute method is an instance
        /// method, which a field initializer cannot reference.
        /// </summary>
        private readonly DerivedCell<bool> _playing;
        private readonly Timebase _frameRate;
        private readonly DerivedCell<int> _duration;
        public TrackedList2<FrameAnnotation> Annotations => _annotations;
        public TrackedList2<TimelineTrack> Tracks => _tracks;
        public bool Buffering
        {
            get => _buffering.Value;
            set => _buffering.Value = value;
        }
        public bool Loop
        {
            get => _loop.Value;
            set => _loop.Value = value;
        }
        public bool ShouldPlay
        {
            get => _shouldPlay.Value;
            set => _shouldPlay.Value = value;
        }
        public bool Playing => _playing.Value;
        public int? In
        {
            get => _in.Value;
            set => _in.Value = value;
        }
        public int? Out
        {
            get => _out.Value;
            set => _out.Value = value;
        }
        public Timebase FrameRate => _frameRate;
        public int Duration => _duration.Value;
        /// <summary>
        /// Converts the frame-based Duration to seconds through the frame rate, so it changes
        /// whenever clip end frames on sampling tracks change.
        /// </summary>
        public float DurationSeconds => FrameRate.FramesToSeconds(Duration);
        /// <summary>
        /// Derived from the stored time in seconds using the frame rate's rounding; the frame
        /// itself is never stored.
        /// </summary>
        public int CurrentFrame => FrameRate.RoundToFrames(CurrentTime);
        public float CurrentTime
        {
            get => _currentTime.Value;
            private set => _currentTime.Value = value;
        }
        public VideoAnimationAsset Video
        {
            get => _video.Value;
            set => _video.Value = value;
        }
        public float VideoTime
        {
            get => _videoTime.Value;
            set => _videoTime.Value = value;
        }
        public Skeleton? VideoMocap
        {
            get => _videoMocapId.Value;
            set => _videoMocapId.Value = value;
        }
        public TimelineTrack VideoMocapTrack
        {
            get => _videoMocapTrack.Value;
            set => _videoMocapTrack.Value = value;
        }
        public event Action Sought;
        public event Action Playback;
        public TimelineController(Timebase frameRate)
        {
            _playing = new DerivedCell<bool>(Playing_Get, null, null, "Timeline.Playing");
            _frameRate = frameRate;
            _duration = new DerivedCell<int>(GetDuration, null, null, "Timeline.Duration");
        }
        public static TimelineController FromSerialized(Serialization.Timeline source, TrackRegistry context)
        {
            // In and Out are assigned directly rather than through SetInPoint or SetOutPoint, so a
            // serialized range is restored as-is without clearing either end.
            var timeline = new TimelineController(context.Timing)
            {
                CurrentTime = source.CurrentTime,
                In = source.In,
                Out = source.Out
            };
            // Each serialized track is imported against the same registry before being added, so
            // tracks keep their serialized order.
            foreach (var track in source.Tracks.Select(track => TimelineTrack.Import(track, context)))
                timeline.Tracks.Add(track);
            timeline.Annotations.AddRange(source.Annotations.Select(FrameAnnotation.FromAnnotation));
            return timeline;
        }
        /// <summary>
        /// Empties each given clip's neighbor list; clips outside the list keep their links.
        /// </summary>
        public void ClearLinks(IReadOnlyList<RuntimeClip> clips)
        {
            foreach (var clip in clips)
                clip.NeighborClips.Clear();
        }
        /// <summary>
        /// Linear search across every track's clips using ==; returns false when there are no
        /// tracks.
        /// </summary>
        public bool ContainsClip(RuntimeClip clip)
        {
            foreach (var track in Tracks)
            {
                foreach (var other in track.Clips)
                {
                    if (other == clip)
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Appends the whole group to each clip's neighbors, the clip itself included: for clips A
        /// and B, both end up with A and B appended. ClearLinks resets these lists.
        /// </summary>
        public void LinkClips(IReadOnlyList<RuntimeClip> clips)
        {
            foreach (var clip in clips)
                clip.NeighborClips.AddRange(clips);
        }
        /// <summary>
        /// The offset is relative to the current position, e.g. a track at index 2 with offset -1
        /// is moved to index 1.
        /// </summary>
        public void MoveTrack(TimelineTrack track, int offset)
        {
            var index = Tracks.IndexOf(track);
            var newIndex = index + offset;
            ListExtensions.MoveElement(Tracks, index, newIndex);
        }
        public void RemoveAnnotationAtFrame(int frame)
        {
            // Removes only the first annotation found at that frame; does nothing when none
            // matches.
            var index = Annotations.FindIndex(annotation => annotation.Frame == frame);
            if (index >= 0)
                Annotations.RemoveAt(index);
        }
        public Serialization.Timeline ToSerialized(IdIndexer context)
        {
            return new Serialization.Timeline
            {
                Tracks = Tracks.Select(track => track.ToSerializable(context)).ToList(),
                CurrentTime = CurrentTime,
                In = In,
                Out = Out,
                Annotations = Annotations.Select(a => a.ToAnnotation()).ToList()
            };
        }
        /// <summary>
        /// Sets the timeline's In frame to <paramref name="inFrame"/> and (if it is not before <see cref="Out"/>) sets its Out frame to null.
        /// </summary>
        public void SetInPoint(int? inFrame)
        {
            // Out is compared before In is replaced, e.g. Out 40 and a new In of 50 clears Out; an
            // In of null leaves Out untouched.
            if (Out is { } @out && inFrame is { } @in && @in >= @out)
                Out = null;
            In = inFrame;
        }
        /// <summary>
        /// Sets the timeline's <see cref="In"/> and <see cref="Out"/> frames.
        /// </summary>
        public void SetRange(int? inFrame, int? outFrame)
        {
            // Unlike the single-point setters, no ordering check is made, so In may end up at or
            // after Out.
            In = inFrame;
            Out = outFrame;
        }
        /// <summary>
        /// Sets the timeline's Out frame to <paramref name="outFrame"/> and (if it is not after <see cref="In"/>) sets its In frame to null.
        /// </summary>
        public void SetOutPoint(int? outFrame)
        {
            // Example: In 50 and a new Out of 30 clears In; a null Out leaves In as it is.
            if (In is { } @in && outFrame is { } @out && @out <= @in)
                In = null;
            Out = outFrame;
        }
        public int GetTotalClipLength()
        {
            // Sums each track's CountSalientRegions result; 0 when there are no tracks.
            var total = 0;
            foreach (var value in Tracks)
                total += value.CountSalientRegions();
            return total;
        }
        /// <summary>
        /// Converts the frame to seconds first, so the clamp at zero and the Sought event of
        /// SetCurrentTime both apply.
        /// </summary>
        public void SetCurrentFrame(int frame) => SetCurrentTime(FrameRate.FramesToSeconds(frame));
        /// <summary>
        /// Moves the current time to <paramref name="value"/> (not below zero) and raises <see cref="Sought"/>.
        /// </summary>
        public void SetCurrentTime(float value)
        {
            // Negative targets are clamped, e.g. -0.5 becomes 0, before listeners are told about
            // the seek.
            CurrentTime = Math.Max(0f, value);
            Sought?.Invoke();
        }
        public void Advance(float stepX)
        {
            // Neither clamped nor limited by Out or Loop here, and it raises Playback instead of
            // Sought, so listeners can tell playback steps apart from seeks.
            CurrentTime += stepX;
            Playback?.Invoke();
        }
        public void Dispose()
        {
            _playing.Dispose();
            // Each track is disposed before the list is cleared, so no track is dropped while
            // still holding its resources.
            foreach (var track in Tracks)
                track.Dispose();
            this.Tracks.Clear();
        }
        /// <summary>
        /// Compute function for the Playing cell: true only while playback is requested and the
        /// timeline is not buffering.
        /// </summary>
        private bool Playing_Get() => ShouldPlay && !Buffering;
        /// <summary>
        /// Compute function for the Duration cell: returns the largest clip end frame on tracks
        /// whose Sampling flag is set, e.g. clips ending at 30 and 90 give 90, while a clip ending
        /// at 120 on a non-sampling track is ignored; 0 when there are none.
        /// </summary>
        private int GetDuration()
        {
            var frame = 0;
            foreach (var track in Tracks)
            {
                if (!track.Sampling)
                    continue;
                foreach (var clip in track.Clips)
                {
                    if (clip.EndFrame > frame)
                        frame = clip.EndFrame;
                }
            }
            return frame;
        }
    }
}
