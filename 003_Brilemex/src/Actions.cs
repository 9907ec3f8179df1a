/*
 * Implements undoable project edits, each an IUndoableAction whose constructor captures the state
 * that Execute and Undo need to apply opposite changes. Commands hold a reference to a model
 * object (a take or a clip) or an index into a project list, and change it directly or through
 * CurrentProject. Because state is captured at construction, each command must be built before the
 * change it reverses is made. Index-based commands also rely on the list having the same shape
 * when Undo runs.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// Execute removes the annotation at frameIndex. Undo appends a new FrameAnnotation built from
    /// the stored frame, text and lines, so the restored annotation is a new object at the end of
    /// Annotations.
    /// </summary>
    public sealed class LogMessageCommand : IUndoableAction
    {
        readonly int frameIndex;
        readonly string column;
        /// <summary>
        /// The list is stored by reference without a copy, so later changes to the caller's list
        /// appear in the annotation that Undo builds.
        /// </summary>
        readonly IList<Vector2[]> lines;

        public LogMessageCommand(int frame, string message, IList<Vector2[]> lines)
        {
            frameIndex = frame;
            column = message;
            this.lines = lines;
        }

        public void Execute(CurrentProject project)
        {
            project.Model.RemoveAnnotationAtFrame(frameIndex);
        }

        public void Undo(CurrentProject project)
        {
            project.Model.Annotations.Add(new FrameAnnotation(frameIndex, column, lines));
        }
    }
    
    public sealed class ClearTargetCommand : IUndoableAction
    {
        /// <summary>
        /// The constructor snapshots the take's LipSync curves, and Undo puts that same object
        /// back, so the command must be created while the curves are still set.
        /// </summary>
        [NotNull] readonly BlendShapeCurves curves;
        [NotNull] readonly PlayableTake take;
        public ClearTargetCommand([NotNull] PlayableTake take)
        {
            this.take = take;
            curves = take.AnimationBundle.LipSync;
        }
        public void Execute(CurrentProject project)
        {
            take.AnimationBundle.LipSync = null;
        }

        public void Undo(CurrentProject project)
        {
            take.AnimationBundle.LipSync = curves;
        }
    }
    
    /// <summary>
    /// Execute removes the model at index from ProjectData.Brilemexs. Undo re-imports from path at
    /// that index with the same model type and T-pose flag, producing a fresh import rather than
    /// the removed object.
    /// </summary>
    public sealed class ImportModelCommand2 : IUndoableAction
    {
        readonly int index;
        readonly Serialization.BrilemexModelType modelType;
        [NotNull] readonly string path;
        readonly bool enforceTPoseOnImport;

        public ImportModelCommand2(int index, Serialization.BrilemexModelType modelType, [NotNull] string path, bool enforceTPoseOnImport)
        {
            this.index = index;
            this.modelType = modelType;
            this.path = path;
            this.enforceTPoseOnImport = enforceTPoseOnImport;
        }

        public void Execute(CurrentProject project)
        {
            project.RemoveModel(project.ProjectData.Brilemexs[index]);
        }

        public void Undo(CurrentProject project)
        {
            project.ImportAndSelectRig(index, modelType, path, enforceTPoseOnImport);
        }
    }
    
    public class RemoveKeyframeCommand : IUndoableAction
    {
        readonly RuntimeClip selectedClip;
        readonly Serialization.ReachTarget selectedTrack;
        readonly int clickedIndex;
        readonly EnvelopeBuilder.Envelope addedInterval;

        public RemoveKeyframeCommand(RuntimeClip clip, Serialization.ReachTarget trackIndex, int intervalIndex)
        {
            selectedClip = clip;
            selectedTrack = trackIndex;
            clickedIndex = intervalIndex;
            // Reads the interval at construction, so the command must be created before the
            // interval is removed.
            addedInterval = clip.ReachTargets[(int)trackIndex].Intervals[intervalIndex];
        }

        public void Execute(CurrentProject project)
        {
            // Expands the reach tracks before the interval list changes, in both directions.
            selectedClip.Track.ReachTracksExpanded = true;
            selectedClip.ReachTargets[(int)selectedTrack].Intervals.RemoveAt(clickedIndex);
            // Adds the clip to the selection if it is not already selected, so the edited clip
            // ends up selected after both Execute and Undo.
            if (!project.ProjectData.SelectedClips.Contains(selectedClip))
            {
                project.ProjectData.AddClip(selectedClip);
            }
            selectedClip.UpdateSalientStates();
        }

        public void Undo(CurrentProject project)
        {
            selectedClip.Track.ReachTracksExpanded = true;
            // Inserting at clickedIndex restores the original order only if the list is unchanged
            // since Execute. For example, removing index 1 from [A,B,C] gives [A,C], and inserting
            // B at 1 gives [A,B,C] again.
            selectedClip.ReachTargets[(int)selectedTrack].Intervals.Insert(clickedIndex, addedInterval);
            if (!project.ProjectData.SelectedClips.Contains(selectedClip))
            {
                project.ProjectData.AddClip(selectedClip);
            }
            selectedClip.UpdateSalientStates();
        }
    }
    
    /// <summary>
    /// A null new value leaves that clip property untouched in both Execute and Undo.
    /// </summary>
    public sealed class ClipTrimCommand : IUndoableAction
    {
        [NotNull] readonly RuntimeClip Clip;
        readonly int? IntervalBegin;
        readonly int? CroppedStart;
        readonly int? CroppedEnd;
        readonly int? PreviousBegin;
        readonly int? PreviousCroppedStart;
        readonly int? PreviousCroppedEnd;

        public ClipTrimCommand([NotNull] RuntimeClip clip,
            int? newBegin,
            int? newCroppedStart,
            int? newCroppedEnd
        )
        {
            Clip = clip;
            IntervalBegin = newBegin;
            CroppedStart = newCroppedStart;
            CroppedEnd = newCroppedEnd;
            // Previous values are captured only for properties being changed, so the other
            // arguments to Undo stay null and are skipped. For example, a clip with Begin 10
            // trimmed with newBegin 12 and two nulls stores PreviousBegin 10; Execute sets Begin
            // to 12, Undo sets it back to 10, and the crop values stay untouched.
            if (newBegin.HasValue)
            {
                PreviousBegin = clip.Begin;
            }
            if (newCroppedStart.HasValue)
            {
                PreviousCroppedStart = clip.CroppedStart;
            }
            if (newCroppedEnd.HasValue)
            {
                PreviousCroppedEnd = clip.CroppedEnd;
            }
        }

        public void Execute(CurrentProject project)
        {
            Do(Clip, IntervalBegin, CroppedStart, CroppedEnd);
        }

        public void Undo(CurrentProject project)
        {
            Do(Clip, PreviousBegin, PreviousCroppedStart, PreviousCroppedEnd);
        }

        /// <summary>
        /// Shared by Execute and Undo, it assigns each property whose argument has a value, in the
        /// order Begin, CroppedStart, CroppedEnd.
        /// </summary>
        static void Do(RuntimeClip clip, int? newBegin, int? newCroppedStart, int? newCroppedEnd)
        {
            if (newBegin.HasValue)
            {
                int begin = newBegin.GetValueOrDefault();
                clip.Begin = begin;
            }

            if (newCroppedStart.HasValue)
            {
                int cb = newCroppedStart.GetValueOrDefault();
                clip.CroppedStart = cb;
            }

            if (newCroppedEnd.HasValue)
            {
                int ce = newCroppedEnd.GetValueOrDefault();
                clip.CroppedEnd = ce;
            }
        }
    }
}
