/*
 * Wraps one animation take as a set of observable state cells, with each public property reading
 * or writing its own cell. A derived cell computes Playing from ShouldPlay and Buffering, and
 * frame-based members convert through the animation bundle's frame rate. FromData builds a take
 * from serialized data by resolving its brilemex id through a TrackRegistry, and ToData writes it
 * back using ids from an IdIndexer. The in/out editing methods keep the range ordered by clearing
 * the opposite end when needed. NotifyStarted and NotifyStopped run rotation commands through
 * UndoHistory, but only for bundles with video.
 */
using System;
using UnityEngine;

namespace Brilemex {
    // A C# wrapper over a Take, a serializable class representing one
    // animation take for a given Brilemex.
    public sealed class PlayableTake : IDisposable {
        private readonly StateCell<PlayableTake>
            calibrationReferenceCell = new StateCell<PlayableTake>(null, null, "Take.CalibrationReference");

        private readonly StateCell<string>
            nameCell = new StateCell<string>(null, null, "Take.Name");

        private readonly StateCell<Brilemex>
            brilemexCell = new StateCell<Brilemex>(null, null, "Take.Brilemex");

        // In and Out are opt-in nullable rather than zero-by-default.
        private readonly StateCell<int?>
            inCell = new StateCell<int?>(null, null, "Take.In");

        private readonly StateCell<int?>
            outCell = new StateCell<int?>(null, null, "Take.Out");

        private readonly StateCell<bool>
            shouldPlayCell = new StateCell<bool>(false, null, "Take.ShouldPlay");

        private readonly StateCell<float>
            currentTimeCell = new StateCell<float>(0f, null, "Take.CurrentTime");

        private readonly StateCell<bool>
            loopCell = new StateCell<bool>(false, null, "Take.Loop");

        private readonly StateCell<bool>
            bufferingCell = new StateCell<bool>(false, null, "Timeline.Buffering");

        private readonly StateCell<bool>
            visibleCell = new StateCell<bool>(true, null, "Take.Visible");

        /// <summary>
        /// Built in the constructor rather than inline, because a field initializer cannot refer to
        /// the instance method ComputePlaying.
        /// </summary>
        private readonly DerivedCell<bool>
            playingCell;

        public bool Playing => playingCell.Value;

        public PlayableTake CalibrationReference {
            get => calibrationReferenceCell.Value;
            set => calibrationReferenceCell.Value = value;
        }

        public string Name {
            get => nameCell.Value;
            set => nameCell.Value = value;
        }

        public Brilemex Brilemex {
            get => brilemexCell.Value;
            set => brilemexCell.Value = value;
        }

        public int? In {
            get => inCell.Value;
            set => inCell.Value = value;
        }

        public int? Out {
            get => outCell.Value;
            set => outCell.Value = value;
        }

        public bool Buffering {
            get => bufferingCell.Value;
            set => bufferingCell.Value = value;
        }

        public bool ShouldPlay {
            get => shouldPlayCell.Value;
            set => shouldPlayCell.Value = value;
        }

        public float CurrentTime {
            get => currentTimeCell.Value;
            set => currentTimeCell.Value = value;
        }

        public bool Loop {
            get => loopCell.Value;
            set => loopCell.Value = value;
        }

        public bool Visible {
            get => visibleCell.Value;
            set => visibleCell.Value = value;
        }

        private readonly AnimationSet bundle;

        public PlayableTake(
            Brilemex brilemex,
            string name,
            AnimationSet animationBundle,
            PlayableTake calibrationReference = null,
            bool visible = true
        ) {
            playingCell = new DerivedCell<bool>(
                ComputePlaying,
                null,
                null,
                "Timeline.Playing"
            );

            Brilemex = brilemex;
            Name = name;
            bundle = animationBundle;
            // With no reference given, the take is its own calibration reference, so ToData then
            // needs this take itself in the indexer.
            CalibrationReference = calibrationReference ?? this;
            Visible = visible;
        }

        public AnimationSet AnimationBundle => bundle;

        /// <summary>
        /// The brilemex is looked up in registry.Owners only when BrilemexId has a value; otherwise
        /// it stays null. Null is passed as calibration reference, so the constructor makes the
        /// take its own reference.
        /// </summary>
        public static PlayableTake FromData(
            global::Brilemex.Serialization.Take take,
            TrackRegistry registry
        ) =>
            new PlayableTake(
                take.BrilemexId is int brilemexId ? registry.Owners[brilemexId] : null,
                take.Name,
                AnimationSet.FromBundle(
                    take.AnimationBundle, registry
                ),
                null,
                take.Visible
            ) {
                In = take.In,
                Out = take.Out,
                CurrentTime = take.CurrentTime,
            };

        /// <summary>
        /// Missing ends fall back to the whole bundle: with Out null, BundleFrame 120 and In 30,
        /// Duration is 120 - 30 = 90; with both null it is 120.
        /// </summary>
        public int Duration => (Out ?? BundleFrame) - (In ?? 0);
        /// <summary>
        /// The bundle's duration in seconds, rounded to a whole frame count at the bundle's frame
        /// rate.
        /// </summary>
        public int BundleFrame => Playable.RoundToFrames(AnimationBundle.Duration);
        public Timebase Playable => AnimationBundle.FrameRate;
        /// <summary>
        /// Stored as seconds, so setting a frame and reading it back goes through FramesToSeconds
        /// and then RoundToFrames.
        /// </summary>
        public int CurrentFrame {
            get => Playable.RoundToFrames(CurrentTime);
            set => CurrentTime = Playable.FramesToSeconds(value);
        }

        /// <summary>
        /// Every take and brilemex referenced here, including the calibration reference, must
        /// already be indexed, or the dictionary lookups throw.
        /// </summary>
        public global::Brilemex.Serialization.Take ToData(
            IdIndexer indexer
        ) =>
            new global::Brilemex.Serialization.Take {
                Id = indexer.TakeIndices[this],
                BrilemexId = Brilemex != null ? indexer.BrilemexIndices[Brilemex] : (int?)null,
                Name = Name,
                In = In,
                Out = Out,
                CurrentTime = CurrentTime,
                CalibrationTakeReferenceId = indexer.TakeIndices[CalibrationReference],
                AnimationBundle = AnimationBundle.ToBundle(),
                IsPose = false,
                Visible = Visible,
            };

        public void Dispose() => AnimationBundle.Dispose();

        /// <summary>
        /// Clears Out when the new in point reaches or passes it: with Out 40, SetInPoint(50)
        /// leaves In 50 and Out null. A null in point never clears Out.
        /// </summary>
        public void SetInPoint(int? inPoint) {
            if (Out is int currentOut && inPoint is int newIn && newIn >= currentOut)
                Out = null;

            In = inPoint;
        }

        /// <summary>
        /// Sets both ends as given, with no ordering check, so In may end up at or after Out.
        /// </summary>
        public void SetRange(int? inPoint, int? outPoint) {
            In = inPoint;
            Out = outPoint;
        }

        public void SetOutPoint(int? outPoint) {
            // Mirror of SetInPoint: with In 40, SetOutPoint(30) clears In and sets Out to 30.
            if (In is int currentIn && outPoint is int newOut && newOut <= currentIn)
                In = null;

            Out = outPoint;
        }

        /// <summary>
        /// Takes without video return at once; for the rest, the clockwise rotation runs as an
        /// undoable command.
        /// </summary>
        public void NotifyStarted() {
            if (AnimationBundle.Video is null)
                return;

            UndoHistory.RunCommand(
                RotateClipCommand.RotateClockwise(this)
            );
        }

        /// <summary>
        /// Counterpart of NotifyStarted, rotating counter-clockwise, and likewise skipped when
        /// there is no video.
        /// </summary>
        public void NotifyStopped() {
            if (AnimationBundle.Video is null)
                return;

            UndoHistory.RunCommand(
                RotateClipCommand.RotateCounterClockwise(this)
            );
        }

        private bool ComputePlaying()
            => ShouldPlay && !Buffering;
    }
}
