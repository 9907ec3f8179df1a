/*
 * Records a change to a face blend shape's remap range as an undoable action. The constructor
 * captures the slider's current min and max as the range to apply, and reads the rig's earlier
 * range from the pose visualizer only. Execute writes the slider range to the face rigs of both
 * the pose and take visualizers, for one shape and an optional second shape, then re-seeks the
 * timeline. Undo writes the earlier range back the same way and also moves the slider back.
 */
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex
{
    public sealed class FaceBlendShapeCommand : IUndoableAction
    {
        readonly FaceBlendShape faceBlendShape;
        readonly Brilemex brilemex;
        readonly float beforeMaxValue;
        readonly FaceBlendShape? maybeBlendShapeTwo;

        readonly float beforeMinValue;
        readonly MinMaxSlider minMaxSlider;
        readonly float? maybeBeforeMaxValue;
        readonly float? maybeBeforeMinValue;


        public FaceBlendShapeCommand(Brilemex brilemex, FaceBlendShape appleName, FaceBlendShape? maybeAppleNameTwo, MinMaxSlider minMaxSlider)
        {
            this.brilemex = brilemex;
            faceBlendShape = appleName;
            maybeBlendShapeTwo = maybeAppleNameTwo;
            this.minMaxSlider = minMaxSlider;
            // The slider is read once here, so every Execute (including a redo) applies these same
            // values.
            beforeMinValue = minMaxSlider.Value.Min;
            beforeMaxValue = minMaxSlider.Value.Max;
            (maybeBeforeMinValue, maybeBeforeMaxValue) = brilemex.PoseVisualizer.FaceRig.GetRemapRange(appleName);
        }

        public void Execute(CurrentProject store)
        {
            brilemex.PoseVisualizer.FaceRig.SetRemapRange(faceBlendShape, beforeMinValue, beforeMaxValue);
            brilemex.TakeVisualizer.FaceRig.SetRemapRange(faceBlendShape, beforeMinValue, beforeMaxValue);

            // The optional second shape gets exactly the same range as the first.
            if (maybeBlendShapeTwo is {} blendShapeTwo)
            {
                brilemex.PoseVisualizer.FaceRig.SetRemapRange(blendShapeTwo, beforeMinValue, beforeMaxValue);
                brilemex.TakeVisualizer.FaceRig.SetRemapRange(blendShapeTwo, beforeMinValue, beforeMaxValue);
            }

            store.Timeline.SeekCurrentNoAdvance();
        }

        public void Undo(CurrentProject p)
        {
            // If no earlier range was returned, each null bound falls back to the full range: a
            // min of null becomes 0 and a max of null becomes 1.
            brilemex.PoseVisualizer.FaceRig.SetRemapRange(faceBlendShape, maybeBeforeMinValue ?? 0, maybeBeforeMaxValue ?? 1);
            brilemex.TakeVisualizer.FaceRig.SetRemapRange(faceBlendShape, maybeBeforeMinValue ?? 0, maybeBeforeMaxValue ?? 1);

            if (maybeBlendShapeTwo is {} blendShapeTwo)
            {
                brilemex.PoseVisualizer.FaceRig.SetRemapRange(blendShapeTwo, maybeBeforeMinValue ?? 0, maybeBeforeMaxValue ?? 1);
                brilemex.TakeVisualizer.FaceRig.SetRemapRange(blendShapeTwo, maybeBeforeMinValue ?? 0, maybeBeforeMaxValue ?? 1);
            }

            // The slider is reset to the same restored bounds as the rigs, so the UI and the rigs
            // match after undo.
            minMaxSlider.SetValues(maybeBeforeMinValue ?? 0, maybeBeforeMaxValue ?? 1, true);
            p.Timeline.SeekCurrentNoAdvance();
        }
    }
}
