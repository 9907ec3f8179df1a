/*
 * Builds and applies an undoable change to a take's video orientation. Both factory methods read
 * the current transformation and calibration status and pick the next transformation from a fixed
 * table. They pass the old and new values to the constructor, which also builds a SwapTakeCommand
 * from the take. Execute writes the new values and then runs the swap. Undo undoes the swap first
 * and then restores the old values, the reverse of Execute's order.
 */
using UnityEngine;
using Brilemex.Serialization;

namespace Brilemex
{
	/// <summary>
	/// Changes a take's video transformation and calibration status together with a take swap,
	/// as one undoable action.
	/// </summary>
	public sealed class RotateClipCommand: IUndoableAction {
		/// <summary>
		/// The take whose AnimationBundle.Video is changed in place by both Execute and Undo.
		/// </summary>
		private readonly PlayableTake take;
		/// <summary>
		/// Only Undo writes the old pair back, and only Execute writes the new pair.
		/// </summary>
		private readonly global::Brilemex.Serialization.VideoTransformation oldTransformation;
		private readonly global::Brilemex.Serialization.VideoCalibrationStatus oldCalibrationStatus;
		private readonly global::Brilemex.Serialization.VideoTransformation newTransformation;
		private readonly global::Brilemex.Serialization.VideoCalibrationStatus newCalibrationStatus;
		/// <summary>
		/// Created once in the constructor and reused, so every Execute and Undo acts on the same
		/// swap.
		/// </summary>
		private readonly SwapTakeCommand swapTakeCommand;

	public RotateClipCommand(PlayableTake take, global::Brilemex.Serialization.VideoTransformation oldTransformation, global::Brilemex.Serialization.VideoCalibrationStatus oldCalibrationStatus, global::Brilemex.Serialization.VideoTransformation newTransformation, global::Brilemex.Serialization.VideoCalibrationStatus newCalibrationStatus){
		this.take = take;
		this.oldTransformation = oldTransformation;
		this.oldCalibrationStatus = oldCalibrationStatus;
		this.newTransformation = newTransformation;
		this.newCalibrationStatus = newCalibrationStatus;
		// Built from the take at construction time, before any Execute has changed its
		// transformation.
		this.swapTakeCommand = SwapTakeCommand.CreateFromTake(take);
	}
	/// <summary>
	/// Each transformation maps to one other; applying this twice from None gives FlipX then None
	/// again.
	/// </summary>
	public static RotateClipCommand RotateClockwise(PlayableTake playableTake){
		PlayableTake take = playableTake;
		// Read before the switch so that Undo can put the take back exactly as it was.
		global::Brilemex.Serialization.VideoTransformation oldTransformation = playableTake.AnimationBundle.Video.Transformation;
		global::Brilemex.Serialization.VideoCalibrationStatus oldCalibrationStatus = playableTake.AnimationBundle.Video.CalibrationStatus;
		// This table pairs the values off: None with FlipX, FlipY with Rotate180, Rotate270 with
		// Rotate90FlipX, and Rotate90 with Rotate90FlipY. Each value in a pair maps to the other.
		// A value not in the table throws UnreachableCodeException.
		global::Brilemex.Serialization.VideoTransformation newTransformation = playableTake.AnimationBundle.Video.Transformation switch {
			global::Brilemex.Serialization.VideoTransformation.None => global::Brilemex.Serialization.VideoTransformation.FlipX,
			global::Brilemex.Serialization.VideoTransformation.FlipX => global::Brilemex.Serialization.VideoTransformation.None,
			global::Brilemex.Serialization.VideoTransformation.FlipY => global::Brilemex.Serialization.VideoTransformation.Rotate180,
			global::Brilemex.Serialization.VideoTransformation.Rotate180 => global::Brilemex.Serialization.VideoTransformation.FlipY,
			global::Brilemex.Serialization.VideoTransformation.Rotate270 => global::Brilemex.Serialization.VideoTransformation.Rotate90FlipX,
			global::Brilemex.Serialization.VideoTransformation.Rotate90FlipY => global::Brilemex.Serialization.VideoTransformation.Rotate90,
			global::Brilemex.Serialization.VideoTransformation.Rotate90FlipX => global::Brilemex.Serialization.VideoTransformation.Rotate270,
			global::Brilemex.Serialization.VideoTransformation.Rotate90 => global::Brilemex.Serialization.VideoTransformation.Rotate90FlipY,
			_ => throw new UnreachableCodeException()
		};
		// Calibration is always reset to NotCalibrated, because a calibration made for the old orientation
		// no longer fits the new one.
		return new RotateClipCommand(take, oldTransformation, oldCalibrationStatus, newTransformation, global::Brilemex.Serialization.VideoCalibrationStatus.NotCalibrated);
	}
	/// <summary>
	/// Starting from None, four calls pass through Rotate270, Rotate180 and Rotate90 and
	/// return to None.
	/// </summary>
	public static RotateClipCommand RotateCounterClockwise(PlayableTake playableTake){
		PlayableTake take = playableTake;
		global::Brilemex.Serialization.VideoTransformation oldTransformation = playableTake.AnimationBundle.Video.Transformation;
		global::Brilemex.Serialization.VideoCalibrationStatus oldCalibrationStatus = playableTake.AnimationBundle.Video.CalibrationStatus;
		// This table runs two four-step cycles. Besides the cycle from None, FlipX goes to
		// Rotate90FlipY, then FlipY, then Rotate90FlipX, then back to FlipX. A value not listed
		// throws.
		global::Brilemex.Serialization.VideoTransformation newTransformation = playableTake.AnimationBundle.Video.Transformation switch {
			global::Brilemex.Serialization.VideoTransformation.None => global::Brilemex.Serialization.VideoTransformation.Rotate270,
			global::Brilemex.Serialization.VideoTransformation.FlipX => global::Brilemex.Serialization.VideoTransformation.Rotate90FlipY,
			global::Brilemex.Serialization.VideoTransformation.FlipY => global::Brilemex.Serialization.VideoTransformation.Rotate90FlipX,
			global::Brilemex.Serialization.VideoTransformation.Rotate180 => global::Brilemex.Serialization.VideoTransformation.Rotate90,
			global::Brilemex.Serialization.VideoTransformation.Rotate270 => global::Brilemex.Serialization.VideoTransformation.Rotate180,
			global::Brilemex.Serialization.VideoTransformation.Rotate90FlipY => global::Brilemex.Serialization.VideoTransformation.FlipY,
			global::Brilemex.Serialization.VideoTransformation.Rotate90FlipX => global::Brilemex.Serialization.VideoTransformation.FlipX,
			global::Brilemex.Serialization.VideoTransformation.Rotate90 => global::Brilemex.Serialization.VideoTransformation.None,
			_ => throw new UnreachableCodeException()
		};
		return new RotateClipCommand(take, oldTransformation, oldCalibrationStatus, newTransformation, global::Brilemex.Serialization.VideoCalibrationStatus.NotCalibrated);
	}

	public void Execute(CurrentProject project){
		// The new values are set first, so they are already on the take when the swap executes.
		this.take.AnimationBundle.Video.Transformation = this.newTransformation;
		this.take.AnimationBundle.Video.CalibrationStatus = this.newCalibrationStatus;
		this.swapTakeCommand.Execute(project);
	}

	public void Undo(CurrentProject project){
		this.swapTakeCommand.Undo(project);
		this.take.AnimationBundle.Video.Transformation = this.oldTransformation;
		this.take.AnimationBundle.Video.CalibrationStatus = this.oldCalibrationStatus;
	}
}
}
