/*
 * Runs timeline commands through the static UndoHistory, the way the program runs them, against
 * the shared CurrentProject from ExportTests.Project. After each run, undo and redo, the tests
 * check the timeline's in and out points, tracks and clips. The constructor empties both undo
 * stacks, the in/out range and the tracks, so each test starts from the same state. The
 * CurrentProject collection keeps these tests from running alongside others that use the same
 * project.
 */
using System.Linq;
using Brilemex;
using UnityEngine;
using Xunit;

namespace Brilemex.Tests
{
    /// <summary>
    /// The timeline's undoable commands, run as the program runs them: through UndoHistory on the
    /// scene's CurrentProject.
    /// </summary>
    [Collection("CurrentProject")]
    public sealed class TimelineCommandTests
    {
        private readonly CurrentProject project;

        public TimelineCommandTests()
        {
            project = ExportTests.Project();
            UndoHistory.UndoStack.Clear();
            UndoHistory.RedoStack.Clear();
            project.Model.SetRange(null, null);
            // ToList copies the tracks first, so the loop never enumerates the collection it
            // removes from.
            foreach (var track in project.Model.Tracks.ToList()) project.Model.Tracks.Remove(track);
        }

        /// <summary>
        /// The audio clip has frames samples at the avatar's rate on one channel, and Out is set to
        /// frames, so NewTake(60) gives a 60-frame take.
        /// </summary>
        private PlayableTake NewTake(int frames) =>
            // As the audio import builds it: a take is as long as its channels, one sample a frame here.
            new PlayableTake(null, "Take", new AnimationSet(project.Avatar) { Audio = new AudioTrack(AudioClip.Create("Take", frames, 1, (int)project.Avatar.Rate, false)) }) { Out = frames };

        [Fact]
        public void InAndOutAreSetUndoneAndRedone()
        {
            var timeline = project.Model;
            // Each command gets the current In and Out along with the new value; undo restores
            // those captured values.
            UndoHistory.RunCommand(new SetTimelineInCommand(timeline.In, timeline.Out, 10));
            UndoHistory.RunCommand(new SetTimelineOutCommand(timeline.In, timeline.Out, 40));
            Assert.Equal((10, 40), (timeline.In, timeline.Out));

            UndoHistory.Undo();
            Assert.Equal(10, timeline.In);
            // Undoing the out command restores Out to null, the value it captured, while In stays
            // at 10.
            Assert.Null(timeline.Out);

            UndoHistory.Redo();
            Assert.Equal((10, 40), (timeline.In, timeline.Out));

            UndoHistory.Undo();
            UndoHistory.Undo();
            Assert.Null(timeline.In);
            Assert.Null(timeline.Out);
        }

        [Fact]
        public void InAfterOutClearsOutAndUndoRestoresBoth()
        {
            var timeline = project.Model;
            // SetRange is called directly, so no command is pushed, and the two undos below stop
            // at (10, 40).
            timeline.SetRange(10, 40);

            // 50 lies past Out at 40, so setting In clears Out. Setting Out to 50 next, equal to
            // In, clears In, so an equal point also counts as crossing.
            UndoHistory.RunCommand(new SetTimelineInCommand(timeline.In, timeline.Out, 50));
            Assert.Equal(50, timeline.In);
            Assert.Null(timeline.Out);

            UndoHistory.RunCommand(new SetTimelineOutCommand(timeline.In, timeline.Out, 50));
            Assert.Null(timeline.In);
            Assert.Equal(50, timeline.Out);

            UndoHistory.Undo();
            UndoHistory.Undo();
            Assert.Equal((10, 40), (timeline.In, timeline.Out));
        }

        [Fact]
        public void InsertingATakePutsItsClipOnANewTrack()
        {
            var take = NewTake(60);
            // A null track puts the clip on a new track. Inserted at 30, the 60-frame take spans
            // 30 to 90, and undo removes the track with it.
            UndoHistory.RunCommand(new TakeInsertCommand(project, null, desiredTake: take, desiredInsertPosition: 30));

            var clip = Assert.Single(Assert.Single(project.Model.Tracks).Clips);
            Assert.Same(take, clip.Take);
            Assert.Equal((30, 90), (clip.Begin, clip.EndFrame));

            UndoHistory.Undo();
            Assert.Empty(project.Model.Tracks);
        }

        [Fact]
        public void SplittingAClipLeavesTwoPartsThatUndoJoins()
        {
            UndoHistory.RunCommand(new TakeInsertCommand(project, null, desiredTake: NewTake(60), desiredInsertPosition: 0));
            var track = project.Model.Tracks[0];
            var clip = track.Clips[0];

            // Splitting at frame 20 gives (0, 20) and (20, 60); the second part's CroppedStart of
            // 20 starts it at the take's frame 20.
            UndoHistory.RunCommand(new SplitClipCommand(20, track, clip));
            var parts = track.Clips.OrderBy(c => c.Begin).Select(c => (c.Begin, c.EndFrame, c.CroppedStart)).ToList();
            Assert.Equal(new[] { (0, 20, 0), (20, 60, 20) }, parts);

            UndoHistory.Undo();
            // Undo puts back the same clip object, not a copy, at its full 60 frames.
            Assert.Same(clip, Assert.Single(track.Clips));
            Assert.Equal(60, clip.Duration);
        }

        [Fact]
        public void MovingATrackPastEitherEndLeavesTheOrder()
        {
            var a = InsertTrack();
            var b = InsertTrack();

            // Moving the first track by -1 or the last by +1 leaves the order as it is; only a
            // move within range swaps.
            project.Model.MoveTrack(a, -1);
            project.Model.MoveTrack(b, 1);
            Assert.Equal(new[] { a, b }, project.Model.Tracks);

            project.Model.MoveTrack(a, 1);
            Assert.Equal(new[] { b, a }, project.Model.Tracks);
        }

        [Fact]
        public void UndoingACommandThatChangedNothingChangesNothing()
        {
            project.Model.SetRange(5, 15);
            // With no take, the insert adds nothing, yet it still goes onto the undo stack. The
            // undo moves it to the redo stack and leaves the range at (5, 15). A second undo, with
            // nothing left to undo, leaves the redo stack at one entry.
            UndoHistory.RunCommand(new TakeInsertCommand(project, null));
            Assert.Empty(project.Model.Tracks);

            UndoHistory.Undo();
            Assert.Empty(project.Model.Tracks);
            Assert.Equal((5, 15), (project.Model.In, project.Model.Out));
            Assert.Single(UndoHistory.RedoStack);

            UndoHistory.Undo();
            Assert.Single(UndoHistory.RedoStack);
        }

        private TimelineTrack InsertTrack()
        {
            // CreateTrack returns the command and hands out the track it inserts, which RunCommand
            // then adds to the timeline.
            UndoHistory.RunCommand(InsertTrackCommand.CreateTrack(project.Model, project.Avatar, out var track));
            return track;
        }
    }
}
