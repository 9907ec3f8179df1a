/*
 * Keeps undo and redo history for project edits, where each edit is an IUndoableAction applied to
 * a CurrentProject that is found in the scene on first use and then cached. RunCommand executes a
 * new action, pushes it onto the undo stack and empties the redo stack. Undo and Redo move the
 * most recent action between the two stacks, and each step raises Executed or Undid.
 * DeleteTakeCommand removes a take together with every clip that used it, and RemoveTrackCommand
 * removes a track while keeping its index for undo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Brilemex
{
    public static class UndoHistory
    {
        /// <summary>
        /// Filled by whichever of the three public methods runs first, then reused by all later
        /// calls.
        /// </summary>
        [CanBeNull] private static CurrentProject? _currentProject;

        public static event Action<IUndoableAction> Executed;
        public static event Action<IUndoableAction> Undid;
        
        public static readonly List<IUndoableAction> UndoStack = new();
        public static readonly List<IUndoableAction> RedoStack = new();

        public static void RunCommand(IUndoableAction action)
        {
            if (_currentProject is null) _currentProject = Object.FindAnyObjectByType<CurrentProject>();
            
            action.Execute(_currentProject);
            UndoStack.Add(action);
            // A new edit discards the redo branch, so redo only replays actions undone since the
            // last new command.
            RedoStack.Clear();
            
            Executed?.Invoke(action);
            _currentProject.IsLoaded = true;

            // The count is checked after the push, so the stack never holds more than 1000
            // actions: the 1001st push drops index 0, which is the oldest action.
            const int limit = 1000;
            if (UndoStack.Count > limit)
            {
                UndoStack.RemoveAt(0);
            }
        }

        public static void Redo()
        {
            if (RedoStack.Count == 0) return;

            if (_currentProject is null) _currentProject = Object.FindAnyObjectByType<CurrentProject>();

            // Takes the most recently undone action, and unlike RunCommand it leaves the rest of
            // the redo stack in place.
            IUndoableAction action = RedoStack[^1];
            RedoStack.RemoveAt(RedoStack.Count - 1);
            action.Execute(_currentProject);
            UndoStack.Add(action);
            
            Executed?.Invoke(action);
            _currentProject.IsLoaded = true;
        }

        public static void Undo()
        {
            if (UndoStack.Count == 0) return;
            
            if (_currentProject is null) _currentProject = Object.FindAnyObjectByType<CurrentProject>();
            
            IUndoableAction action = UndoStack[^1];
            UndoStack.RemoveAt(UndoStack.Count - 1);
            action.Undo(_currentProject);
            RedoStack.Add(action);
            
            // Undid is raised instead of Executed, so listeners can tell an undo apart from an
            // execute or redo.
            Undid?.Invoke(action);
            _currentProject.IsLoaded = true;
        }
    }
    
    public sealed class DeleteTakeCommand : IUndoableAction
    {
        /// <summary>
        /// Filled only in the constructor, so it covers just the clips that referenced the take at
        /// that moment.
        /// </summary>
        [NotNull] private readonly List<ClipMoveCommand> SubActions;
        [NotNull] private readonly PlayableTake TakeToDelete;
        private int IndexInLibraryOfTakeToDelete = -1;

        public DeleteTakeCommand([NotNull] CurrentProject currentProject, [NotNull] PlayableTake takeToDelete)
        {
            TakeToDelete = takeToDelete;
            SubActions = new List<ClipMoveCommand>();
            foreach (var track in currentProject.Model.Tracks)
            {
                foreach (var clip in track.Clips)
                {
                    if (clip.Take == takeToDelete)
                    {
                        SubActions.Add(ClipMoveCommand.CreateRemoveFromTrack(clip, clip.Track));
                    }
                }
            }

        }

        public void Execute(CurrentProject currentProject)
        {
            foreach (var subAction in SubActions)subAction.Execute(currentProject);
            
            // The index is read after nulls are cleared and is re-read on every Execute, so a redo
            // stores a fresh position for the next undo.
            currentProject.ProjectData.ClearNulls();
            IndexInLibraryOfTakeToDelete = currentProject.ProjectData.Takes.IndexOf(TakeToDelete);
            currentProject.ProjectData.Takes.Remove(TakeToDelete);

            // Selects the first visible take left in the library, or null when none is visible.
            PlayableTake? firstSelectableTake = null;
            foreach (var take in currentProject.ProjectData.Takes)
            {
                if (take.Visible)
                {
                    firstSelectableTake = take;
                    break;
                }
            }
            currentProject.ProjectData.SelectedTake = firstSelectableTake;
        }
        
        public void Undo(CurrentProject currentProject)
        {
            // Clip removals are undone in reverse order, so clips go back in the opposite order to
            // how they were taken out.
            for (int i = SubActions.Count - 1; i >= 0; i--) SubActions[i].Undo(currentProject);
            
            TrackedList2<PlayableTake> takes = currentProject.ProjectData.Takes;
            
            // Reinserts at the saved position when it is in 0..Count; otherwise, for example -1
            // when the take was not in the list, the take is appended.
            if (IndexInLibraryOfTakeToDelete >= 0 && IndexInLibraryOfTakeToDelete <= takes.Count)
            {
                takes.Insert(IndexInLibraryOfTakeToDelete, TakeToDelete);
            }
            else
            {
                takes.Add(TakeToDelete);
            }
            currentProject.ProjectData.SelectedTake = TakeToDelete;
        }
    }

    public sealed class RemoveTrackCommand : IUndoableAction
    {
        [NotNull] private readonly TimelineTrack track;
        /// <summary>
        /// Execute removes the track by reference, so this index is used only by Undo, where Insert
        /// throws if it exceeds the current track count.
        /// </summary>
        private readonly int TrackIndex;

        public RemoveTrackCommand(int trackIndex, [NotNull] TimelineTrack track)
        {
            this.track = track;
            this.TrackIndex = trackIndex;
        }

        public void Execute(CurrentProject currentProject)
        {
            currentProject.Model.Tracks.Remove(track);
        }

        public void Undo(CurrentProject currentProject)
        {
            currentProject.Model.Tracks.Insert(TrackIndex, track);
        }
    }
}
