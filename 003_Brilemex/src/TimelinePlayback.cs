/*
 * Drives timeline playback and seeking for a project. While playing, Update poses every brilemex
 * from the sampling tracks, syncs the video view, advances the playhead and loops between the in
 * and out points. UpdateTracks is the shared posing path. Seeks reuse it, and so does the Sought
 * handler that Start subscribes and OnDestroy releases. The time conversions scale seconds by a
 * zoom factor that ZoomAt changes and reports through ZoomChanged. Seeking and editing commands
 * first switch the project to Takes mode, and edits run as commands through UndoHistory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brilemex.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Brilemex
{
    public sealed class TimelinePlayback : MonoBehaviour
    {
        [SerializeField] private CurrentProject _project;
        public Timebase Converter => _project.Avatar;

        public TimelineController State => _project.Model;

        public ClipRectChangedEvent ZoomChanged => ZoomEvent;

        public float CurrentTime => State.CurrentTime;
        public int CurrentFrame => State.CurrentFrame;

        /// <summary>
        /// Reads the setting through an explicit float conversion and writes its Value. Update
        /// multiplies the frame delta time by this, so 2 plays twice as fast.
        /// </summary>
        public float PlaybackSpeed
        {
            get => (float)Settings.TimelineTimeScale;
            set => Settings.TimelineTimeScale.Value = value;
        }

        /// <summary>
        /// The Reaction is kept in _autoDisposeOnDestroy so that OnDestroy can dispose it.
        /// SubscribeToSought hands back the unsubscribe action that pairs with its subscription.
        /// </summary>
        public void Start()
        {
            _autoDisposeOnDestroy.Add(new Reaction(SubscribeToSought, null, null));
        }

        /// <summary>
        /// Adds the Sought handler and returns the action that removes that same handler, so
        /// subscribing and unsubscribing stay paired.
        /// </summary>
        private Action SubscribeToSought()
        {
            _project.ProjectData.Timeline.Sought += HandleSought;
            return UnsubscribeFromSought;
        }

        private void UnsubscribeFromSought()
        {
            _project.ProjectData.Timeline.Sought -= HandleSought;
        }

        /// <summary>
        /// After a seek, clears and refreshes every brilemex pose first. It then re-poses at the
        /// new current time and updates the video, so nothing from the previous time stays on
        /// screen.
        /// </summary>
        private void HandleSought()
        {
            foreach (Brilemex brilemex in _project.ProjectData.Brilemexs)
            {
                brilemex.PoseVisualizer.ResetPose();
                brilemex.PoseVisualizer.Refresh();
            }

            UpdateTracks(CurrentTime, State.Playing);
            SyncVideo();
        }

        /// <summary>
        /// When no clip is found, only Video is set to null. The video time, mocap and track fields
        /// keep their earlier values.
        /// </summary>
        private void SyncVideo()
        {
            SyncedClip? active = FindActiveClip();
            if (active.HasValue)
            {
                SyncedClip clip = active.Value;
                State.Video = clip.Video;
                State.VideoTime = clip.Time;
                State.VideoMocap = clip.Mocap;
                State.VideoMocapTrack = clip.Track;
                return;
            }

            State.Video = null;
        }

        /// <summary>
        /// Converts the frame to seconds through Converter, then scales by the zoom factor. At the
        /// default factor of 30, a frame worth 0.5 s gives 15.
        /// </summary>
        public float FrameToTime(int frame) => SecondsToFrames(Converter.FramesToSeconds(frame));

        public float? FrameToTimeOrNull(int? frame) =>
            frame is { } f ? SecondsToFrames(Converter.FramesToSeconds(f)) : (float?)null;

        public float ConvertUnsupported(float value) => throw new InvalidOperationException();

        /// <summary>
        /// Snaps the playhead up to the converter's grid. SeekToCurrent is the same but snaps down.
        /// </summary>
        public void RestoreTime()
        {
            _project.ActiveTake = BrilemexProject.Mode.Takes;
            State.SetCurrentTime(Converter.SnapUp(CurrentTime));
        }

        /// <summary>
        /// Scans every clip on every track and stops at the first whose span strictly contains the
        /// current time. A clip that begins or ends exactly at the playhead does not count. The
        /// batch command runs only when such a clip exists.
        /// </summary>
        public void ValidateNoOverlap()
        {
            _project.ActiveTake = BrilemexProject.Mode.Takes;

            bool isFree = true;
            foreach (TimelineTrack track in State.Tracks)
            {
                foreach (RuntimeClip clip in (IEnumerable<RuntimeClip>)track.Clips)
                {
                    if (clip.BeginSeconds < CurrentTime && clip.EndSeconds > CurrentTime)
                    {
                        isFree = false;
                        break;
                    }
                }

                if (!isFree)
                    break;
            }

            if (!isFree)
                UndoHistory.RunCommand(new EventCommandBatch(_project));
        }

        /// <summary>
        /// Inverse of FrameToTime: divides by the zoom factor, then rounds to a whole frame. At
        /// factor 30, a value of 45 gives 1.5 s before rounding.
        /// </summary>
        public int TimeToFrame(float time) => Converter.RoundToFrames(FramesToSeconds(time));

        public float FramesToSeconds(float value) => value / _zoomFactor;

        public void SeekToCurrent()
        {
            _project.ActiveTake = BrilemexProject.Mode.Takes;
            State.SetCurrentTime(Converter.SnapDown(CurrentTime));
        }

        /// <summary>
        /// Only poses the brilemexs for that frame's time; the playhead stays where it is. Returns
        /// whether any sampling track had a clip there.
        /// </summary>
        public bool TrySeekFrame(int frame, bool playing = false) =>
            UpdateTracks(Converter.FramesToSeconds(frame), playing);

        /// <summary>
        /// Re-poses at the current time without trails, so every brilemex gets Refresh instead of
        /// UpdateTrails.
        /// </summary>
        public void SeekCurrentNoAdvance()
        {
            UpdateTracks(CurrentTime, false);
        }

        /// <summary>
        /// Poses every brilemex for the given time from the first clip of each sampling track,
        /// blending in a second clip by its weight when the track has one. Returns true only when
        /// at least one sampling track had a clip at that time, even if that clip had no
        /// brilemex.
        /// </summary>
        public bool UpdateTracks(float time, bool playing = false)
        {
            bool noClip = true;
            var brilemexs = _project.ProjectData.Brilemexs;

            // First pass: reset every brilemex to rest pose and clear its "posed" flag. The flag
            // list only grows, so it stays at least as long as the brilemex list and the
            // indexing below stays in range.
            for (var i = 0; i < brilemexs.Count; ++i)
            {
                brilemexs[i].PoseVisualizer.ResetPose(0);
                if (i >= _priorEvalTimes.Count)
                    _priorEvalTimes.Add(false);
                else
                    _priorEvalTimes[i] = false;
            }

            foreach (TimelineTrack track in State.Tracks)
            {
                if (!track.Sampling)
                    continue;

                // Only the first clip decides whether the track counts and which brilemex it
                // poses. A second clip is blended only on top of that first one.
                ClipMix mix = track.GetSampleAtTime(time);
                TimedClip? first = mix.FirstClip;
                if (!first.HasValue)
                    continue;

                TimedClip timed = first.Value;
                noClip = false;

                Brilemex brilemex = timed.Clip.Avatar;
                if (brilemex == null)
                    continue;

                ApplyPose(brilemex, timed.Clip, timed.Time, 1f);
                // Marks this brilemex as posed this pass so the rest-pose fallback below leaves
                // it alone. IndexOf returns -1 for a brilemex not in the project list, and the
                // indexer would then throw.
                _priorEvalTimes[brilemexs.IndexOf(brilemex)] = true;

                WeightedClip? second = mix.SecondBlend;
                if (second.HasValue)
                {
                    WeightedClip weighted = second.Value;
                    ApplyPose(brilemex, weighted.Clip, weighted.Time, weighted.Blend);
                }
            }

            // While playing, trails are updated from all tracks; when stopped, each pose is
            // refreshed instead.
            foreach (Brilemex brilemex in brilemexs)
            {
                if (playing)
                    brilemex.PoseVisualizer.UpdateTrails(State.Tracks, time);
                else
                    brilemex.PoseVisualizer.Refresh();
            }

            // Brilemexs that no sampling track posed at this time get a rest pose applied with
            // their own index, unlike the shared index 0 used in the reset pass above.
            for (var i = 0; i < brilemexs.Count; ++i)
            {
                if (!_priorEvalTimes[i])
                    brilemexs[i].PoseVisualizer.ResetPose(i);
            }

            // Gizmos are refreshed after all poses are final, so they match this time.
            _project.Session.RefreshGizmos();
            _project.Toolbar.UpdateGizmos();

            return !noClip;
        }

        private static void ApplyPose(Brilemex brilemex, RuntimeClip clip, float time, float weight)
        {
            // An empty pose tracker or disabled curve fitting forces the raw pose, so any fitted
            // data is not used.
            if (clip.PoseTracker.IsEmpty() || !clip.IsCurveFittingEnabled)
                brilemex.PoseVisualizer.ApplyRawPose(clip, time, weight, true);
            else
                brilemex.PoseVisualizer.ApplyFittedPose(clip, time, weight);
        }

        public SyncedClip? FindActiveClip()
        {
            SyncedClip? result = null;
            var selected = _project.ProjectData.SelectedClips;

            // A selected clip takes priority when the playhead is inside it. Its Begin is
            // inclusive and its EndFrame exclusive, and only the first selected clip is checked.
            if (selected.Count > 0
                && CurrentTime >= Converter.FramesToSeconds(selected[0].Begin)
                && CurrentTime < Converter.FramesToSeconds(selected[0].EndFrame))
            {
                VideoAnimationAsset video = selected[0].Take.AnimationBundle.Video;
                if (video != null)
                {
                    // Maps timeline time into the video's own time. For example, a clip beginning
                    // at 2 s with 1 s cropped from its start, at a current time of 5 s, gives 5 −
                    // 2 + 1 = 4 s into the video.
                    float videoTime = CurrentTime
                                      - Converter.FramesToSeconds(selected[0].Begin)
                                      + Converter.FramesToSeconds(selected[0].CroppedStart);
                    return new SyncedClip(video, videoTime, TryGetSkeleton(video, videoTime), selected[0].Track);
                }
            }

            // Without a usable selection, every sampling track is scanned. The result is
            // overwritten on each match, so the last track with a video wins.
            foreach (TimelineTrack track in State.Tracks)
            {
                if (!track.Sampling)
                    continue;

                TimedClip? first = track.GetSampleAtTime(CurrentTime).FirstClip;
                if (!first.HasValue)
                    continue;

                TimedClip timed = first.Value;
                VideoAnimationAsset video = timed.Clip?.Take?.AnimationBundle?.Video;
                if (video != null)
                    result = new SyncedClip(video, timed.Time, TryGetSkeleton(video, timed.Time), track);
            }

            return result;
        }

        /// <summary>
        /// Rounds the time to a frame at the mocap's own rate. It returns null when there is no
        /// mocap data or no pose exists for that frame.
        /// </summary>
        private static Skeleton? TryGetSkeleton(VideoAnimationAsset video, float time)
        {
            Skeleton skeleton = default;
            if (video.Mocap?.TryGetPose(video.Mocap.Rate.RoundToFrames(time), out skeleton) ?? false)
                return skeleton;

            return null;
        }

        public float SecondsToFrames(float seconds) => seconds * _zoomFactor;

        public float ConvertUnsupportedFrame(int frame) => throw new InvalidOperationException();

        public void SeekToNearestKey()
        {
            _project.ActiveTake = BrilemexProject.Mode.Takes;
            State.SetCurrentTime(FindNearestKeyTime(true));
        }

        public void SeekToPreviousKey()
        {
            _project.ActiveTake = BrilemexProject.Mode.Takes;
            State.SetCurrentTime(FindNearestKeyTime(false));
        }

        /// <summary>
        /// Returns the closest candidate strictly ahead of or behind now. Candidates are clip
        /// edges, keys of expanded regions that lie within their clip, and annotations. A candidate
        /// exactly at now has distance 0 and is skipped. If nothing qualifies, now is returned
        /// unchanged.
        /// </summary>
        private float FindNearestKeyTime(bool forward)
        {
            float now = CurrentTime;
            float target = now;
            float minDistance = float.PositiveInfinity;

            void Consider(float time)
            {
                float distance = forward ? time - now : now - time;
                if (distance > 0f && distance < minDistance)
                {
                    minDistance = distance;
                    target = time;
                }
            }

            foreach (TimelineTrack track in State.Tracks)
            {
                foreach (RuntimeClip clip in (IEnumerable<RuntimeClip>)track.Clips)
                {
                    Consider(clip.BeginSeconds);
                    Consider(clip.EndSeconds);

                    var regions = clip.SalientBundle.GetRegionEnumerator();
                    while (regions.MoveNext())
                    {
                        var regionPoses = regions.Current;
                        if (!track.IsRegionExpanded(regionPoses.Region))
                            continue;

                        foreach (PoseKeyframe key in (IEnumerable<PoseKeyframe>)regionPoses.Poses)
                        {
                            // Key frames are relative to the clip, so the clip's start offset is
                            // added. Keys falling outside the clip's visible span are ignored.
                            float keyTime = clip.ClipStartOffsetSeconds + Converter.FramesToSeconds(key.Frame);
                            if (keyTime >= clip.BeginSeconds && keyTime <= clip.EndSeconds)
                                Consider(keyTime);
                        }
                    }
                }
            }

            foreach (FrameAnnotation annotation in State.Annotations)
                Consider(Converter.FramesToSeconds(annotation.Frame));

            // When seeking backward from a positive time with nothing closer than the start, goes
            // to 0. For example, at now = 2 with no earlier candidate, minDistance stays infinite
            // and the target becomes 0. With a key at 0.5, the distance is 1.5, which is less than
            // 2, so 0.5 is kept.
            if (!forward && 0f < now && now < minDistance)
                target = 0f;

            return target;
        }

        public void ZoomBy(float amount, Vector2 focalPoint) => ZoomAt(amount, focalPoint);

        /// <summary>
        /// Each unit of amount multiplies the factor by 0.9, and negative amounts enlarge it. With
        /// amount 1, 30 becomes 27; with amount −1, it becomes about 33.3.
        /// </summary>
        public void ZoomAt(float amount, Vector2? focalPoint = null)
        {
            var newValue = Mathf.Pow(0.9f, amount);

            // Further shrinking stops once the factor is below 0.001, and further growth stops
            // once it is above 1000. The check happens before the step, so one step may go past
            // those bounds.
            if ((_zoomFactor < 1E-3f && newValue < 1f)
                || (_zoomFactor > 1E+3f && newValue > 1f))
                return;

            var oldValue = _zoomFactor;

            _zoomFactor *= newValue;

            // Listeners receive the old factor, the new factor and the optional focal point, so
            // they can keep that point fixed while rescaling.
            ZoomChanged.Invoke(oldValue, _zoomFactor, focalPoint);
        }

        /// <summary>
        /// Edits an annotation that sits exactly on the current frame; otherwise it opens the add
        /// panel for that frame. Both panels are found even when inactive.
        /// </summary>
        public void ShowAnnotationPanel()
        {
            _project.ActiveTake = BrilemexProject.Mode.Takes;

            int frame = State.CurrentFrame;

            var anno = State.Annotations.FirstOrDefault(a => a.Frame == frame);

            if (anno != null)
            {
                FindAnyObjectByType<EditAnnotationPanel>(FindObjectsInactive.Include).Show(anno);
                return;
            }

            FindAnyObjectByType<AddAnnotationPanel>(FindObjectsInactive.Include).Open(frame);
        }

        public void OnPointerDown(PointerEventData eventData) {}

        /// <summary>
        /// Looks at the first key found on the current frame across the regions there. It turns Key
        /// into Breakdown and Breakdown into Key. With no key it uses Key, and any other key type
        /// throws. The chosen type is then written to every selectable region at the frame, whether
        /// or not that region already had a key.
        /// </summary>
        public void SelectKeysAtFrame()
        {
            _project.ActiveTake = BrilemexProject.Mode.Takes;

            int frame = CurrentFrame;

            KeyType? existing = null;
            foreach (var entry in RegionsAtFrame(frame))
            {
                existing = FindKey(entry.RegionPoses, entry.ClipFrame)?.FrameType;
                if (existing.HasValue)
                    break;
            }

            KeyType newType;
            if (existing.HasValue)
            {
                switch (existing.Value)
                {
                    case KeyType.Key:
                        newType = KeyType.Breakdown;
                        break;
                    case KeyType.Breakdown:
                        newType = KeyType.Key;
                        break;
                    default:
                        throw new UnreachableCodeException();
                }
            }
            else
            {
                newType = KeyType.Key;
            }

            var commands = new List<KeyEditCommand>();
            foreach (var entry in RegionsAtFrame(frame))
            {
                if (IsRegionSelectable(entry.Track, entry.RegionPoses.Region))
                    commands.Add(KeyEditCommand.CreateWithKeyType(entry.Clip, entry.RegionPoses.Region, entry.ClipFrame, newType));
            }

            UndoHistory.RunCommand(new CommandSequence(commands));
        }

        /// <summary>
        /// Does nothing when no region at the current frame holds a key. Otherwise it builds a
        /// command only for selectable regions that actually have a key there.
        /// </summary>
        public void DeselectKeysAtFrame()
        {
            _project.ActiveTake = BrilemexProject.Mode.Takes;

            int frame = CurrentFrame;

            bool hasKey = RegionsAtFrame(frame).Any(entry => FindKey(entry.RegionPoses, entry.ClipFrame) != null);
            if (!hasKey)
                return;

            var commands = new List<KeyEditCommand>();
            foreach (var entry in RegionsAtFrame(frame))
            {
                if (FindKey(entry.RegionPoses, entry.ClipFrame) != null
                    && IsRegionSelectable(entry.Track, entry.RegionPoses.Region))
                    commands.Add(KeyEditCommand.CreateFromClip(entry.Clip, entry.RegionPoses.Region, entry.ClipFrame));
            }

            UndoHistory.RunCommand(new CommandSequence(commands));
        }

        /// <summary>
        /// Enumerates lazily, so each caller's loop walks all tracks and clips again. A clip covers
        /// the frames from Begin up to, but not including, EndFrame, and only expanded regions are
        /// yielded. ClipFrame is the frame relative to the clip. For example, frame 50 in a clip
        /// offset by 20 gives 30.
        /// </summary>
        private IEnumerable<(TimelineTrack Track, RuntimeClip Clip, RuntimeClip.SalientRegionPoses RegionPoses, int ClipFrame)> RegionsAtFrame(int frame)
        {
            foreach (TimelineTrack track in State.Tracks)
            {
                foreach (RuntimeClip clip in (IEnumerable<RuntimeClip>)track.Clips)
                {
                    var regions = clip.SalientBundle.GetRegionEnumerator();
                    while (regions.MoveNext())
                    {
                        var regionPoses = regions.Current;
                        int clipFrame = frame - clip.ClipStartOffset;
                        if (frame >= clip.Begin && frame < clip.EndFrame && track.IsRegionExpanded(regionPoses.Region))
                            yield return (track, clip, regionPoses, clipFrame);
                    }
                }
            }
        }

        /// <summary>
        /// Matches on the clip-relative frame and returns null when no key sits there.
        /// </summary>
        private static PoseKeyframe FindKey(RuntimeClip.SalientRegionPoses regionPoses, int clipFrame) =>
            regionPoses.Poses.FirstOrDefault(p => p.Frame == clipFrame);

        /// <summary>
        /// Every region is selectable unless both a track and a salient region are selected. In
        /// that case only the selected region on that same track instance qualifies.
        /// </summary>
        private bool IsRegionSelectable(TimelineTrack track, SalientRegion region)
        {
            var projectData = _project.ProjectData;
            if (projectData.SelectedTrack != null)
            {
                SalientRegion? selectedRegion = projectData.SelectedSalientRegion;
                if (selectedRegion.HasValue)
                {
                    if (ReferenceEquals(projectData.SelectedTrack, track))
                        return selectedRegion == region;

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Nothing happens while the loading overlay is shown or playback is stopped. Posing and
        /// video sync use the time from before the advance.
        /// </summary>
        private void Update()
        {
            if (LoadingOverlay.IsDisplayed)
                return;

            if (!State.Playing)
                return;

            UpdateTracks(CurrentTime, State.Playing);
            SyncVideo();

            // An unset In loops back to frame 0, and an unset Out falls back to the full duration.
            int loopIn = State.In.GetValueOrDefault();
            int loopOut = State.Out ?? State.Duration;

            bool wasPastOut = CurrentTime > Converter.FramesToSeconds(loopOut);
            State.Advance(Time.deltaTime * PlaybackSpeed);
            bool isPastOut = CurrentTime > Converter.FramesToSeconds(loopOut);

            // Looping requires Loop plus at least one set bound, and the playhead must have
            // crossed Out during this step. If playback started beyond Out, it keeps running past
            // it instead of jumping back.
            bool shouldLoop = State.Loop && (State.In.HasValue || State.Out.HasValue) && !wasPastOut;
            if (shouldLoop && isPastOut)
                State.SetCurrentFrame(loopIn);
        }

        /// <summary>
        /// Passes the current In and Out along with the current frame as the new value. ResetRange
        /// sends null in its place.
        /// </summary>
        public void SetLoopRange()
        {
            _project.ActiveTake = BrilemexProject.Mode.Takes;
            UndoHistory.RunCommand(new SetTimelineInCommand(State.In, State.Out, State.CurrentFrame));
        }

        public void ResetRange()
        {
            _project.ActiveTake = BrilemexProject.Mode.Takes;
            UndoHistory.RunCommand(new SetTimelineInCommand(State.In, State.Out, null));
        }

        /// <summary>
        /// Same as SetLoopRange but through the Out command; ClearRange sends null instead of the
        /// frame.
        /// </summary>
        public void SetLoopStart()
        {
            _project.ActiveTake = BrilemexProject.Mode.Takes;
            UndoHistory.RunCommand(new SetTimelineOutCommand(State.In, State.Out, State.CurrentFrame));
        }

        public void ClearRange()
        {
            _project.ActiveTake = BrilemexProject.Mode.Takes;
            UndoHistory.RunCommand(new SetTimelineOutCommand(State.In, State.Out, null));
        }

        public void FrameSelection()
        {
            _project.ActiveTake = BrilemexProject.Mode.Takes;
            UndoHistory.RunCommand(SetTimelineRangeCommand.CreateRange(State, null, null));
        }

        /// <summary>
        /// With clips selected, removes each from its own track in one command sequence. Otherwise,
        /// if an in or out point is set, removes that range. With neither, nothing happens.
        /// </summary>
        public void SelectAllKeys()
        {
            _project.ActiveTake = BrilemexProject.Mode.Takes;

            var selected = _project.ProjectData.SelectedClips;
            if (selected.Count > 0)
            {
                UndoHistory.RunCommand(new CommandSequence(
                    selected.Select(c => ClipMoveCommand.CreateRemoveFromTrack(c, c.Track)).ToList()));
            }
            else if (State.In.HasValue || State.Out.HasValue)
            {
                UndoHistory.RunCommand(RangeRemovalCommand.CreateRemoval(_project));
            }
        }

        /// <summary>
        /// Same as SelectAllKeys except that the range case uses a ripple removal.
        /// </summary>
        public void SelectRangeKeys()
        {
            _project.ActiveTake = BrilemexProject.Mode.Takes;

            var selected = _project.ProjectData.SelectedClips;
            if (selected.Count > 0)
            {
                UndoHistory.RunCommand(new CommandSequence(
                    selected.Select(c => ClipMoveCommand.CreateRemoveFromTrack(c, c.Track)).ToList()));
            }
            else if (State.In.HasValue || State.Out.HasValue)
            {
                UndoHistory.RunCommand(RangeRemovalCommand.CreateRippleRemoval(_project));
            }
        }

        /// <summary>
        /// Disposes every stored Reaction and then empties the list, so a repeated call has nothing
        /// left to dispose.
        /// </summary>
        void OnDestroy()
        {
            foreach (var item in _autoDisposeOnDestroy)
                item.Dispose();

            _autoDisposeOnDestroy.Clear();
        }

        private readonly List<Reaction> _autoDisposeOnDestroy = new();
        /// <summary>
        /// One posed flag per brilemex index. It is reused across UpdateTracks calls and only
        /// grows.
        /// </summary>
        private readonly List<bool> _priorEvalTimes = new();
        /// <summary>
        /// Multiplier from seconds to timeline units, changed only by ZoomAt.
        /// </summary>
        private float _zoomFactor = 30f;
        private readonly ClipRectChangedEvent ZoomEvent = new();
    }
}
