/*
 * Holds one keyframe: a frame number fixed at construction, plus a key type and an optional edited
 * pose kept in state cells, converting to and from SalientPose by copying those three values.
 */
using Brilemex.Serialization;

namespace Brilemex
{
    public sealed class PoseKeyframe
    {
        /// <summary>
        /// Readonly with no setter on Frame, so a keyframe never changes frame.
        /// </summary>
        private readonly int frame;

        public int Frame
        {
            get { return frame; }
        }

        public KeyType FrameType
        {
            get { return frameTypeCell.Value; }
            set { frameTypeCell.Value = value; }
        }

        public FullHumanPose? EditedPose
        {
            get { return editedPoseCell.Value; }
            set { editedPoseCell.Value = value; }
        }

        private readonly StateCell<KeyType> frameTypeCell = new StateCell<KeyType>(default(KeyType), null, "Type");

        private readonly StateCell<FullHumanPose?> editedPoseCell = new StateCell<FullHumanPose?>(default(FullHumanPose?), null, "SalientPose.EditedPose");

        /// <summary>
        /// Field initializers run before this body, so both cells exist when the setters below
        /// write to them.
        /// </summary>
        public PoseKeyframe(int frame, KeyType type = default(KeyType), FullHumanPose? editedPose = default(FullHumanPose?))
        {
            this.frame = frame;
            FrameType = type;
            EditedPose = editedPose;
        }

        public SalientPose ToSalientPose()
        {
            return new SalientPose { Frame = Frame, EditedPose = EditedPose, Type = FrameType };
        }

        /// <summary>
        /// Round trips with ToSalientPose, keeping Frame, Type and EditedPose.
        /// </summary>
        public static PoseKeyframe FromSalientPose(SalientPose pose)
        {
            return new PoseKeyframe(pose.Frame, pose.Type, pose.EditedPose);
        }
    }
}
