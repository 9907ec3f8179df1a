using RootMotion.FinalIK;
using Unity.Mathematics;
using UnityEngine;
using Quaternion = UnityEngine.Quaternion;

namespace Brilemex
{
    /// <summary>
    /// Records one frame edit as diff data; Execute and Undo both pass that same data to
    /// ApplyFrameDiff.
    /// </summary>
    public sealed class ApplyFrameCommand : UndoableCommand
    {
        // Clip reference for the keyframe modification
        private readonly PoseTarget clip;

        // Frame number where the keyframe is being modified
        private readonly int frame;

        // Differential data for root bone position/rotation offset
        private readonly byte[,] root_offset_diff;

        // Differential data for rotation offsets of all bones
        private readonly byte[][,] rotation_offsets_diff;

        // Flag indicating if this is a reset operation
        private readonly bool is_reset;


        // Constructor for keyframe modification command
        public ApplyFrameCommand(
            PoseTarget clip,
            int frame,
            byte[,] rootOffsetDiff,
            byte[][,] rotationOffsetsDiff,
            bool isReset)
        {
            // The arrays are stored as references, so later changes by the caller to them also
            // change what Execute and Undo apply.
            this.clip = clip;
            this.frame = frame;
            root_offset_diff = rootOffsetDiff;
            rotation_offsets_diff = rotationOffsetsDiff;
            is_reset = isReset;
        }

        // Execute the keyframe modification
        // Applies the differential data to the clip at the given frame
        public void Execute(CurrentProject project)
        {
            // Reset edits and ordinary edits go through the same call, told apart only by the
            // is_reset flag.
            project.ApplyFrameDiff(
                clip,
                frame,
                root_offset_diff,
                rotation_offsets_diff,
                is_reset
                );
        }

        // Undo the keyframe modification
        // Applies the same differential data as Execute
        public void Undo(CurrentProject project)
        {
            // Undo passes the same arguments as Execute, so reversing the edit depends on
            // ApplyFrameDiff treating the diff data as its own inverse.
            project.ApplyFrameDiff(
                clip,
                frame,
                root_offset_diff,
                rotation_offsets_diff,
                is_reset
            );
        }
    }
}
