/*
 * Undoable command that applies one min/max range from a slider to a chosen pair of eye limits on
 * both eyes of a Brilemex, and can put the previous limits back. The constructor snapshots the
 * slider's new range and the left eye's current limits for the selected group. Execute copies the
 * new range to both eyes and then re-seeks the timeline. Undo writes the snapshot back to both
 * eyes, pushes the old range into the slider and re-seeks. Groups 0 to 3 each touch one axis and
 * one limit pair, while Groups 4 and 5 touch both axes at once.
 */
namespace Brilemex
{
    public sealed class EyeRemapCommand : IUndoableAction
    {
        /// <summary>
        /// Chooses which limits every method reads and writes. It is readonly and is set only in
        /// the constructor, so Execute and Undo always act on the same limits the snapshot came
        /// from.
        /// </summary>
        private readonly BoneGroup group;
        private readonly Brilemex brilemex;
        private readonly float newMax;
        private readonly float newMin;
        /// <summary>
        /// Kept only so Undo can show the restored range. Execute never writes to it, because the
        /// new values were read from it and it already displays them.
        /// </summary>
        private readonly MinMaxSlider slider;
        private readonly float oldMax;
        private readonly float oldMin;
        /// <summary>
        /// Filled only for Group4 and Group5. Other groups leave both vertical fields at zero, and
        /// their Undo cases never read them.
        /// </summary>
        private readonly float oldVerticalMax;
        private readonly float oldVerticalMin;

        /// <summary>
        /// Both the new and the old values are captured here, not when Execute runs. The command
        /// must be built while the slider still holds the values to apply and before the brilemex
        /// is changed. Otherwise undo would restore the already-edited limits.
        /// </summary>
        public EyeRemapCommand(Brilemex brilemex, BoneGroup eyeRemapCase, MinMaxSlider minMaxSlider)
        {
            this.brilemex = brilemex;
            group = eyeRemapCase;
            slider = minMaxSlider;
            // The new range is read at build time, so later slider movement does not change what
            // Execute applies.
            newMin = minMaxSlider.Value.Min;
            newMax = minMaxSlider.Value.Max;
            switch (eyeRemapCase)
            {
                case BoneGroup.Group0:
                    // Old values come only from LeftEye, yet Undo writes them to both eyes. If the
                    // right eye held different limits before the edit, it will match the left eye
                    // after undo.
                    oldMin = brilemex.LeftEye.Horizontal.FirstMin;
                    oldMax = brilemex.LeftEye.Horizontal.FirstMax;
                    break;
                case BoneGroup.Group1:
                    oldMin = brilemex.LeftEye.Horizontal.SecondMin;
                    oldMax = brilemex.LeftEye.Horizontal.SecondMax;
                    break;
                case BoneGroup.Group2:
                    oldMin = brilemex.LeftEye.Vertical.FirstMin;
                    oldMax = brilemex.LeftEye.Vertical.FirstMax;
                    break;
                case BoneGroup.Group3:
                    oldMin = brilemex.LeftEye.Vertical.SecondMin;
                    oldMax = brilemex.LeftEye.Vertical.SecondMax;
                    break;
                case BoneGroup.Group4:
                    // Group4 and Group5 snapshot the horizontal and vertical ranges separately, so
                    // Undo restores each axis to its own limits.
                    oldMin = brilemex.LeftEye.Horizontal.FirstMin;
                    oldMax = brilemex.LeftEye.Horizontal.FirstMax;
                    oldVerticalMin = brilemex.LeftEye.Vertical.FirstMin;
                    oldVerticalMax = brilemex.LeftEye.Vertical.FirstMax;
                    break;
                case BoneGroup.Group5:
                    oldMin = brilemex.LeftEye.Horizontal.SecondMin;
                    oldMax = brilemex.LeftEye.Horizontal.SecondMax;
                    oldVerticalMin = brilemex.LeftEye.Vertical.SecondMin;
                    oldVerticalMax = brilemex.LeftEye.Vertical.SecondMax;
                    break;
                default:
                    // Because this throws before the constructor finishes, no instance can hold
                    // another group. The default branches in Execute and Undo cannot be reached
                    // through this constructor.
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        public void Execute(CurrentProject project)
        {
            switch (group)
            {
                case BoneGroup.Group0:
                    // Each case writes the same pair to the left and right eye, so both eyes keep
                    // identical limits for the chosen slot.
                    brilemex.LeftEye.Horizontal.FirstMin = newMin;
                    brilemex.LeftEye.Horizontal.FirstMax = newMax;
                    brilemex.RightEye.Horizontal.FirstMin = newMin;
                    brilemex.RightEye.Horizontal.FirstMax = newMax;
                    break;
                case BoneGroup.Group1:
                    brilemex.LeftEye.Horizontal.SecondMin = newMin;
                    brilemex.LeftEye.Horizontal.SecondMax = newMax;
                    brilemex.RightEye.Horizontal.SecondMin = newMin;
                    brilemex.RightEye.Horizontal.SecondMax = newMax;
                    break;
                case BoneGroup.Group2:
                    brilemex.LeftEye.Vertical.FirstMin = newMin;
                    brilemex.LeftEye.Vertical.FirstMax = newMax;
                    brilemex.RightEye.Vertical.FirstMin = newMin;
                    brilemex.RightEye.Vertical.FirstMax = newMax;
                    break;
                case BoneGroup.Group3:
                    brilemex.LeftEye.Vertical.SecondMin = newMin;
                    brilemex.LeftEye.Vertical.SecondMax = newMax;
                    brilemex.RightEye.Vertical.SecondMin = newMin;
                    brilemex.RightEye.Vertical.SecondMax = newMax;
                    break;
                case BoneGroup.Group4:
                    // Group4 applies one slider range to both axes. For example, a slider at
                    // 0.2..0.8 sets the horizontal and vertical First limits of both eyes to
                    // 0.2..0.8.
                    brilemex.LeftEye.Horizontal.FirstMin = newMin;
                    brilemex.LeftEye.Horizontal.FirstMax = newMax;
                    brilemex.RightEye.Horizontal.FirstMin = newMin;
                    brilemex.RightEye.Horizontal.FirstMax = newMax;

                    brilemex.LeftEye.Vertical.FirstMin = newMin;
                    brilemex.LeftEye.Vertical.FirstMax = newMax;
                    brilemex.RightEye.Vertical.FirstMin = newMin;
                    brilemex.RightEye.Vertical.FirstMax = newMax;
                    break;
                case BoneGroup.Group5:
                    brilemex.LeftEye.Horizontal.SecondMin = newMin;
                    brilemex.LeftEye.Horizontal.SecondMax = newMax;
                    brilemex.RightEye.Horizontal.SecondMin = newMin;
                    brilemex.RightEye.Horizontal.SecondMax = newMax;

                    brilemex.LeftEye.Vertical.SecondMin = newMin;
                    brilemex.LeftEye.Vertical.SecondMax = newMax;
                    brilemex.RightEye.Vertical.SecondMin = newMin;
                    brilemex.RightEye.Vertical.SecondMax = newMax;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }

            // Runs only after every limit for the group is written, so the re-seek sees the
            // complete new state rather than a half-applied one.
            project.Timeline.SeekCurrentNoAdvance();
        }

        public void Undo(CurrentProject project)
        {
            switch (group)
            {
                case BoneGroup.Group0:
                    brilemex.LeftEye.Horizontal.FirstMin = oldMin;
                    brilemex.LeftEye.Horizontal.FirstMax = oldMax;
                    brilemex.RightEye.Horizontal.FirstMin = oldMin;
                    brilemex.RightEye.Horizontal.FirstMax = oldMax;
                    break;
                case BoneGroup.Group1:
                    brilemex.LeftEye.Horizontal.SecondMin = oldMin;
                    brilemex.LeftEye.Horizontal.SecondMax = oldMax;
                    brilemex.RightEye.Horizontal.SecondMin = oldMin;
                    brilemex.RightEye.Horizontal.SecondMax = oldMax;
                    break;
                case BoneGroup.Group2:
                    brilemex.LeftEye.Vertical.FirstMin = oldMin;
                    brilemex.LeftEye.Vertical.FirstMax = oldMax;
                    brilemex.RightEye.Vertical.FirstMin = oldMin;
                    brilemex.RightEye.Vertical.FirstMax = oldMax;
                    break;
                case BoneGroup.Group3:
                    brilemex.LeftEye.Vertical.SecondMin = oldMin;
                    brilemex.LeftEye.Vertical.SecondMax = oldMax;
                    brilemex.RightEye.Vertical.SecondMin = oldMin;
                    brilemex.RightEye.Vertical.SecondMax = oldMax;
                    break;
                case BoneGroup.Group4:
                    // Continuing the example, if the left eye had horizontal 0.1..0.9 and vertical
                    // 0.3..0.7 when the command was built, Undo restores horizontal 0.1..0.9 here.
                    brilemex.LeftEye.Horizontal.FirstMin = oldMin;
                    brilemex.LeftEye.Horizontal.FirstMax = oldMax;
                    brilemex.RightEye.Horizontal.FirstMin = oldMin;
                    brilemex.RightEye.Horizontal.FirstMax = oldMax;

                    // Then vertical goes back to 0.3..0.7 on both eyes instead of to the
                    // horizontal values, which is why the separate snapshot exists.
                    brilemex.LeftEye.Vertical.FirstMin = oldVerticalMin;
                    brilemex.LeftEye.Vertical.FirstMax = oldVerticalMax;
                    brilemex.RightEye.Vertical.FirstMin = oldVerticalMin;
                    brilemex.RightEye.Vertical.FirstMax = oldVerticalMax;
                    break;
                case BoneGroup.Group5:
                    brilemex.LeftEye.Horizontal.SecondMin = oldMin;
                    brilemex.LeftEye.Horizontal.SecondMax = oldMax;
                    brilemex.RightEye.Horizontal.SecondMin = oldMin;
                    brilemex.RightEye.Horizontal.SecondMax = oldMax;

                    brilemex.LeftEye.Vertical.SecondMin = oldVerticalMin;
                    brilemex.LeftEye.Vertical.SecondMax = oldVerticalMax;
                    brilemex.RightEye.Vertical.SecondMin = oldVerticalMin;
                    brilemex.RightEye.Vertical.SecondMax = oldVerticalMax;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }

            // The slider holds a single range, so for Group4 and Group5 it receives the horizontal
            // pair. In the example it shows 0.1..0.9.
            slider.SetValues(oldMin, oldMax, true);
            // Re-seeks after both the limits and the slider are restored, mirroring the final step
            // of Execute.
            project.Timeline.SeekCurrentNoAdvance();
        }
    }
}
