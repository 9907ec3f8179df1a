/*
 * Places a clip at a given begin on the first track that can hold it, inserting a new track when
 * none can, and packages the steps as one undoable action. Create runs the placement test with the
 * clip temporarily shifted to the target begin, then builds the inner commands. Execute runs them
 * in order. Undo reverses them in reverse order.
 */
using System.Linq;

namespace Brilemex
{
    public sealed class PlaceClipCommand : IUndoableAction
    {
        private readonly IUndoableAction[] _commands;
        private readonly RuntimeClip _clip;
        private readonly TimelineTrack _trackToPlaceTheClipOn;

        public static IUndoableAction Create(CurrentProject project, RuntimeClip clipToPlace, int begin)
        {
            RuntimeClip clip = clipToPlace;
            var commands = new System.Collections.Generic.List<IUndoableAction>();
            
            var originalBegin = clip.Begin;
            // Begin is changed only for the overlap test and restored right after, so the actual
            // move is left to ClipMoveCommand.
            clip.Begin = begin;

            var foundTrack = project.Model.Tracks.FirstOrDefault(t => CanPlaceOnTrack(t, clip));
            clip.Begin = originalBegin;
            if (foundTrack == null)
            {
                // The inserted track is returned through foundTrack so the move below targets it,
                // and it is added first so it exists before the move runs.
                commands.Add(InsertTrackCommand.CreateTrack(project.Model, project.Avatar, out foundTrack));
            }
            commands.Add(ClipMoveCommand.CreateMoveAt(clip, foundTrack, begin));
            return new PlaceClipCommand(commands, clip, foundTrack);
        }
        
        public PlaceClipCommand(System.Collections.Generic.List<IUndoableAction> commands, RuntimeClip clip, TimelineTrack trackToPlaceTheClipOn)
        {
            _commands = commands.ToArray();
            _clip = clip;
            _trackToPlaceTheClipOn = trackToPlaceTheClipOn;
        }
        
        public void Execute(CurrentProject project)
        {
            for (int i = 0; i < _commands.Length; i++)
            {
                _commands[i].Execute(project);
            }
            
            // Reach tracks are expanded only when some reach target of the clip has at least one
            // interval. Undo does not collapse them again.
            if(_clip.ReachTargets.Any(c => c.Intervals.Count > 0))
            {
                _trackToPlaceTheClipOn.ReachTracksExpanded = true;
            }
        }

        public void Undo(CurrentProject project)
        {
            // Reverse order undoes the move before removing any inserted track.
            for (int i = _commands.Length - 1; i >= 0; i--)
            {
                _commands[i].Undo(project);
            }
        }
        
        /// <summary>
        /// A track accepts the clip only if it is unlocked, visible, and has no placed clip that
        /// overlaps the clip, so an empty unlocked visible track always accepts.
        /// </summary>
        public static bool CanPlaceOnTrack(TimelineTrack track, RuntimeClip clip)
        {
            if (track.Locked || !track.Visible)
            {
                return false;
            }

            foreach (RuntimeClip placed in track.Clips)
            {
                if (clip.OverlapsWith(placed))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
