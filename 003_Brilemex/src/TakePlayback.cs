using System;
using UnityEngine;

namespace Brilemex
{

    /// <summary>
    /// Playback controls for the current take.
    /// </summary>
    public sealed class TakePlayback : MonoBehaviour, IVideoPlayback
    {
        /// <summary>
        /// Current project.
        /// </summary>
        [SerializeField]
        private CurrentProject project;

        /// <summary>
        /// Timeline playback.
        /// </summary>
        [SerializeField]
        private TimelinePlayback timelinePlayback;

        /// <summary>
        /// The current frame of the take.
        /// </summary>
        public int FrameIndex => Clip?.CurrentFrame ?? 0;

        /// <summary>
        /// The length of the take, in seconds.
        /// </summary>
        public float ClipLength => Clip?.Playable.FramesToSeconds( Clip.BundleFrame ) ?? 0.0f;

        /// <summary>
        /// Gets invoked when playback is being sought.
        /// </summary>
        public event Action Sought;

        float IVideoPlayback.CurrentTime => Position;
        bool IVideoPlayback.Playing => IsPlaying;
        bool IVideoPlayback.Buffering { get => IsBuffering; set => IsBuffering = value; }
        Skeleton? IVideoPlayback.VideoMocap => CurrentFrame;

        /// <summary>
        /// Buffering state.
        /// </summary>
        private readonly StateCell<bool> bufferingState =
            new StateCell<bool>
            ( false,
              null,
              "Buffering" );

        /// <summary>
        /// Buffering state.
        /// </summary>
        public bool IsBuffering
        {
            get
            {
                return bufferingState.Value;
            }
            set
            {
                bufferingState.Value = value;
            }
        }

        /// <summary>
        /// The captured pose at the current frame.
        /// </summary>
        private DerivedCell<Skeleton?> currentPose;

        /// <summary>
        /// Updates the visualizer when the take or playhead changes.
        /// </summary>
        private Reaction visualizerReaction;

        /// <summary>
        /// Buffered time when stepping frame by frame.
        /// </summary>
        private float timeBuffered;

        /// <summary>
        /// The captured pose at the current frame.
        /// </summary>
        public Skeleton? CurrentFrame
        {
            get
            {
                return currentPose.Value;
            }
            set
            {
                currentPose.Value = value;
            }
        }

        /// <summary>
        /// Determines if the playback is active.
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                // Reports playing only in real-time mode; in frame-by-frame mode this is false
                // even while the take plays.
                if( (bool)Settings.TakePlaybackRealTime )
                {
                    return Clip?.Playing ?? false;
                }

                return false;
            }
        }

        /// <summary>
        /// Access to the current take.
        /// </summary>
        public PlayableTake Clip
        {
            get
            {
                return project.ProjectData.SelectedTake;
            }
        }

        /// <summary>
        /// The current playhead, in seconds.
        /// </summary>
        public float Position
        {
            get
            {
                return Clip?.CurrentTime ?? 0.0f;
            }
            private set
            {
                PlayableTake take = project.ProjectData.SelectedTake;
                if( take != null )
                {
                    // The playhead is capped at the take length but not at zero; SetPosition
                    // applies the lower bound.
                    take.CurrentTime = Mathf.Min( ClipLength, value );
                }
            }
        }

        /// <summary>
        /// Does the take loop?
        /// </summary>
        public bool IsReady
        {
            get
            {
                // With no take selected this reports true.
                return Clip?.Loop ?? true;
            }
        }

        /// <summary>
        /// Access to the brilemex instance.
        /// </summary>
        private Brilemex Brilemex
        {
            get
            {
                // Falls back from the take's own brilemex to the selected brilemex and then to
                // the first in the project; null only when all are missing and the list is empty.
                // This reads the selected take without a null check, so it must not be used when
                // no take is selected.
                Brilemex brilemex = project.ProjectData.SelectedTake.Brilemex;
                if( brilemex is null )
                {
                    brilemex = project.ProjectData.SelectedBrilemex;
                    if( brilemex is null )
                    {
                        if( project.ProjectData.Brilemexs.Count <= 0 )
                        {
                            return null;
                        }

                        brilemex = project.ProjectData.Brilemexs[0];
                    }
                }

                return brilemex;
            }
        }

        /// <summary>
        /// Sets up the cached data.
        /// </summary>
        private void Awake()
        {
            // Both cells are built here and released in OnDestroy, so the pose and visualizer are
            // not available before Awake runs.
            currentPose = new DerivedCell<Skeleton?>( GetCurrentPose, null, null, null );
            visualizerReaction = new Reaction( UpdateVisualizer, (ReactiveGraph)null, (string)null );
        }

        /// <summary>
        /// Releases the cached data.
        /// </summary>
        private void OnDestroy()
        {
            currentPose.Dispose();
            visualizerReaction.Dispose();
        }

        /// <summary>
        /// Inserts the previewed take into the timeline at the playhead.
        /// </summary>
        public void Play()
        {
            project.ActiveTake = BrilemexProject.Mode.Timeline;
            UndoHistory.RunCommand( new TakeInsertCommand( project, timelinePlayback, false, Clip, -1, false, false ) );
        }

        /// <summary>
        /// Ripple-inserts the previewed take into the timeline at the playhead.
        /// </summary>
        public void PlayReversed()
        {
            project.ActiveTake = BrilemexProject.Mode.Timeline;
            UndoHistory.RunCommand( new TakeInsertCommand( project, timelinePlayback, true, Clip, -1, false, false ) );
        }

        /// <summary>
        /// Sets the current frame.
        /// </summary>
        /// <param name="frame"></param>
        public void SeekToFrame( int frame )
        {
            SetPosition( project.Avatar.FramesToSeconds( frame ) );
        }

        /// <summary>
        /// Sets the current playhead.
        /// </summary>
        /// <param name="time"></param>
        public void SetPosition( float time )
        {
            // Negative times clamp to zero, and the frame-step buffer is cleared so the next step
            // counts from the new position.
            Position = Math.Max( 0.0f, time );
            timeBuffered = 0.0f;
            Sought?.Invoke();
        }

        public void SeekToStart()
        {
            project.ActiveTake = BrilemexProject.Mode.Timeline;
            // Each seek first switches the project to timeline mode and then sets the snapped
            // position, which also raises Sought.
            SetPosition( project.Avatar.SnapUp( Position ) );
        }

        public void SeekToEnd()
        {
            project.ActiveTake = BrilemexProject.Mode.Timeline;
            SetPosition( project.Avatar.SnapDown( Position ) );
        }

        public void PlayRange()
        {
            project.ActiveTake = BrilemexProject.Mode.Timeline;
            // The change goes through the undo history so it can be reverted; the in and out
            // points as they are now are passed along with the new value.
            UndoHistory.RunCommand( new SetInPointCommand( Clip, Clip.In, Clip.Out, Clip.CurrentFrame ) );
        }

        public void PlayClip()
        {
            project.ActiveTake = BrilemexProject.Mode.Timeline;
            UndoHistory.RunCommand( new SetInPointCommand( Clip, Clip.In, Clip.Out, null ) );
        }

        public void PlayClipLooping()
        {
            project.ActiveTake = BrilemexProject.Mode.Timeline;
            UndoHistory.RunCommand( new SetOutPointCommand( Clip, Clip.In, Clip.Out, Clip.CurrentFrame ) );
        }

        public void PlayClipOnce()
        {
            project.ActiveTake = BrilemexProject.Mode.Timeline;
            UndoHistory.RunCommand( new SetOutPointCommand( Clip, Clip.In, Clip.Out, null ) );
        }

        public void PlayFullClip()
        {
            project.ActiveTake = BrilemexProject.Mode.Timeline;
            // Passing null for both ends clears the range so the full take plays.
            UndoHistory.RunCommand( SetInOutPointsCommand.CreateRange( Clip, null, null ) );
        }

        /// <summary>
        /// Each frame...
        /// </summary>
        private void Update()
        {
            // Nothing advances while the loading overlay is visible, while no take is selected, or
            // while the take has no frames.
            if( LoadingOverlay.IsDisplayed )
            {
                return;
            }

            if( project.ProjectData.SelectedTake == null )
            {
                return;
            }

            if( project.ProjectData.SelectedTake.BundleFrame == 0 )
            {
                return;
            }

            if( (Clip?.Playing ?? false) && !IsBuffering )
            {
                // With no in point the loop restarts at frame 0; with no out point it ends at the
                // take's last bundle frame.
                int first = Clip.In.GetValueOrDefault();
                int last = Clip.Out ?? Clip.BundleFrame;
                // Captured before advancing so that a playhead already beyond the range, for
                // example after a seek past the out point, is not pulled back to the in point.
                bool wasPastEnd = Position > Clip.Playable.FramesToSeconds( last );
                Timebase frameRate = Clip.AnimationBundle.Video?.FrameRate ?? Clip.Playable;

                if( (bool)Settings.TakePlaybackRealTime )
                {
                    Position += Time.deltaTime;
                }
                else
                {
                    // In frame-by-frame mode elapsed time accumulates until it reaches one frame,
                    // and the playhead then moves by exactly one frame.
                    timeBuffered += Time.deltaTime;
                    // The step comes from the video's frame rate when the take has a video and
                    // from the take's own timebase otherwise; at 30 frames per second this is
                    // about 0.0333 seconds.
                    float timeStep = frameRate.FramesToSeconds( 1 );
                    if( timeBuffered >= timeStep )
                    {
                        Position += timeStep;
                        // Whole frames beyond the first are dropped, so a slow update still moves
                        // only one frame; at 30 fps, 0.08 seconds buffered advances one frame and
                        // keeps about 0.0133.
                        while( timeBuffered > timeStep )
                        {
                            timeBuffered -= timeStep;
                        }

                        // Raised here because this path changes the playhead without going through
                        // SetPosition.
                        Sought?.Invoke();
                    }
                }

                bool isPastEnd = Position > Clip.Playable.FramesToSeconds( last );
                bool loop = false;
                if( IsReady )
                {
                    PlayableTake take = Clip;
                    // Looping applies only when an in or out point is set and the playhead started
                    // this frame inside the range; a take with neither point plays on past its
                    // end.
                    loop = ( take == null || take.In.HasValue || take.Out.HasValue ) && !wasPastEnd;
                }

                // The jump happens only on the frame that crosses the end, so reaching frame 40
                // with an out point of 39 seeks back to the in point.
                if( loop && isPastEnd )
                {
                    SeekToFrame( first );
                }
            }
        }

        /// <summary>
        /// Selects the next take, wrapping around.
        /// </summary>
        public void SelectNextClip()
        {
            project.ActiveTake = BrilemexProject.Mode.Timeline;
            if( project.ProjectData.Takes.Count != 0 )
            {
                if( project.ProjectData.SelectedTake == null )
                {
                    project.ProjectData.SelectedTake = project.ProjectData.Takes[0];
                    return;
                }

                // If the selected take is not in the list the index stays 0, so the next take is
                // the second one, or the first when there is only one.
                int currentTake = 0;
                for( int i = 0; i < project.ProjectData.Takes.Count; i++ )
                {
                    if( project.ProjectData.Takes[i] == project.ProjectData.SelectedTake )
                    {
                        currentTake = i;
                    }
                }

                if( currentTake + 1 < project.ProjectData.Takes.Count )
                {
                    project.ProjectData.SelectedTake = project.ProjectData.Takes[currentTake + 1];
                    return;
                }

                // Wraps from the last take back to the first.
                project.ProjectData.SelectedTake = project.ProjectData.Takes[0];
            }
        }

        /// <summary>
        /// Selects the previous take, wrapping around.
        /// </summary>
        public void SelectPreviousClip()
        {
            project.ActiveTake = BrilemexProject.Mode.Timeline;
            if( project.ProjectData.Takes.Count != 0 )
            {
                if( project.ProjectData.SelectedTake == null )
                {
                    project.ProjectData.SelectedTake = project.ProjectData.Takes[0];
                    return;
                }

                // If the selected take is not in the list the index stays 0, so selection wraps to
                // the last take.
                int currentTake = 0;
                for( int i = 0; i < project.ProjectData.Takes.Count; i++ )
                {
                    if( project.ProjectData.Takes[i] == project.ProjectData.SelectedTake )
                    {
                        currentTake = i;
                    }
                }

                if( currentTake - 1 >= 0 )
                {
                    project.ProjectData.SelectedTake = project.ProjectData.Takes[currentTake - 1];
                    return;
                }

                project.ProjectData.SelectedTake = project.ProjectData.Takes[project.ProjectData.Takes.Count - 1];
            }
        }

        /// <summary>
        /// Looks up the captured pose at the current frame of the take.
        /// </summary>
        private Skeleton? GetCurrentPose()
        {
            PlayableTake take = project.ProjectData.SelectedTake;
            if( take != null )
            {
                AnimationSet bundle = take.AnimationBundle;
                if( bundle != null )
                {
                    VideoAnimationAsset video = bundle.Video;
                    if( video != null )
                    {
                        PoseTrack2 mocap = video.Mocap;
                        // The take's frame is converted to the mocap track's rate, rounding down,
                        // before the lookup; a missing frame gives a null pose.
                        if( mocap != null && mocap.TryGetPose( take.Playable.RebaseFloor( take.CurrentFrame, mocap.Rate ), out Skeleton pose ) )
                        {
                            return pose;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Shows the take at the current playhead.
        /// </summary>
        private void UpdateVisualizer()
        {
            PlayableTake take = project.ProjectData.SelectedTake;
            if( take != null )
            {
                // The visualizer is reset before the navigator seeks and the pose is applied, so
                // values from the last frame are not carried over.
                Brilemex?.TakeVisualizer.ResetPose( 0 );
                project.Navigator.ProcessSession( take, Position );
                Brilemex?.TakeVisualizer.Apply( take, Position );
            }
        }
    }
}
