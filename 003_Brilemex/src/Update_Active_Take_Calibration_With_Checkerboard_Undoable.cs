/*
 * An undoable command that changes a take's camera calibration and calibration reference, keeping
 * both the old and new values so the change can be reversed. The intrinsics, extrinsics and
 * calibration status live on the take's video, while the reference lives on the take itself.
 * Execute writes the new values and then runs a swap-take command built from the same take. Undo
 * runs that swap's undo first and then writes the old values back, the reverse of Execute's order.
 * The two factory methods fill the old side from the take's current state.
 */
using Brilemex.Serialization;

namespace Brilemex
{
    public sealed class
        CalibrationUpdateCommand : IUndoableAction
    {
        readonly PlayableTake _take;
        readonly Matrix3x4 _oldIntrinsics;
        readonly CameraExtrinsics _oldExtrinsics;
        readonly VideoCalibrationStatus _oldCalibrationStatus;

        /// <summary>
        /// The old reference is kept apart from the video values because it is stored on the take,
        /// not on its video.
        /// </summary>
        readonly PlayableTake _oldCalibrationReference;

        readonly Matrix3x4 _newIntrinsics;
        readonly CameraExtrinsics _newExtrinsics;
        readonly VideoCalibrationStatus _newCalibrationStatus;
        readonly PlayableTake _newCalibrationReference;

        readonly SwapTakeCommand _swapTakeCommand;

        public CalibrationUpdateCommand(PlayableTake take,
            Matrix3x4 oldIntrinsics,
            CameraExtrinsics oldExtrinsics,
            VideoCalibrationStatus oldCalibrationStatus,
            PlayableTake oldCalibrationReference,
            Matrix3x4 newIntrinsics,
            CameraExtrinsics newExtrinsics,
            VideoCalibrationStatus newCalibrationStatus,
            PlayableTake newCalibrationReference)
        {
            _take = take;

            _oldIntrinsics = oldIntrinsics;
            _oldExtrinsics = oldExtrinsics;
            _oldCalibrationStatus = oldCalibrationStatus;

            _oldCalibrationReference = oldCalibrationReference;

            _newIntrinsics = newIntrinsics;
            _newExtrinsics = newExtrinsics;
            _newCalibrationStatus = newCalibrationStatus;

            _newCalibrationReference = newCalibrationReference;

            // Built once in the constructor, so Execute and Undo both act on the same swap command
            // instance.
            _swapTakeCommand =
                SwapTakeCommand.CreateFromTake(take);
        }

        /// <summary>
        /// Besides the new calibration values, this sets the take itself as its new calibration
        /// reference (the last argument is take).
        /// </summary>
        public static CalibrationUpdateCommand FromCamera(
            PlayableTake take,
            Matrix3x4 newIntrinsics,
            CameraExtrinsics newExtrinsics,
            VideoCalibrationStatus newCalibrationStatus)
        {
            var video = take.AnimationBundle.Video;

            return new CalibrationUpdateCommand(take, video.Intrinsics,
                video.Extrinsics,
                video.CalibrationStatus, take.CalibrationReference, newIntrinsics, newExtrinsics, newCalibrationStatus, take);
        }

        /// <summary>
        /// The new calibration values repeat the current ones, so executing this changes only the
        /// calibration reference.
        /// </summary>
        public static CalibrationUpdateCommand FromCameraAndReference(PlayableTake take, PlayableTake newCalibrationReference)
        {
            var video = take.AnimationBundle.Video;

            return new CalibrationUpdateCommand(take, video.Intrinsics,
                video.Extrinsics,
                video.CalibrationStatus, take.CalibrationReference,
                video.Intrinsics,
                video.Extrinsics,
                video.CalibrationStatus, newCalibrationReference);
        }

        public void Execute(CurrentProject project)
        {
            _take.AnimationBundle.Video.Intrinsics =
                _newIntrinsics;

            _take.AnimationBundle.Video.Extrinsics =
                _newExtrinsics;

            _take.AnimationBundle.Video.CalibrationStatus =
                _newCalibrationStatus;


            _take.CalibrationReference = _newCalibrationReference;

            // Runs after all four values are written, so the swap sees the updated take.
            _swapTakeCommand.Execute(project);
        }

        public void Undo(CurrentProject project)
        {
            // Undone before the old values are restored, reversing the order used in Execute.
            _swapTakeCommand.Undo(project);

            _take.AnimationBundle.Video.Intrinsics =
                _oldIntrinsics;

            _take.AnimationBundle.Video.Extrinsics =
                _oldExtrinsics;

            _take.AnimationBundle.Video.CalibrationStatus =
                _oldCalibrationStatus;

            _take.CalibrationReference = _oldCalibrationReference;
        }
    }
}
