using UnityEngine;
using Brilemex.Serialization;

namespace Brilemex
{
	/// <summary>
	/// Splits a clip on a track at the given frame: the clip is removed and replaced by two trimmed parts.
	/// Undone in reverse order.
	/// </summary>
	public sealed class SplitClipCommand: IUndoableAction {
		[JetBrains.Annotations.NotNull] private readonly ClipMoveCommand addFirstPart;
		[JetBrains.Annotations.NotNull] private readonly ClipMoveCommand addSecondPart;
		[JetBrains.Annotations.NotNull] private readonly ClipMoveCommand removeOriginal;
	public SplitClipCommand(int splitFrame, [JetBrains.Annotations.NotNull] TimelineTrack track, [JetBrains.Annotations.NotNull] RuntimeClip clip){
		// clipStart is the split point relative to the clip's Begin; e.g. Begin 100, split at 130
		// gives 30, so the first part loses Duration - 30 frames from its end.
		int clipStart = splitFrame - clip.Begin;
		//trim1: clip.endFrame = splitFrame
		RuntimeClip trim1 = new RuntimeClip(clip){ CroppedEnd = (clip.CroppedEnd - ((clip.Duration - clipStart)))};
		//trim2: clip.startFrame = splitFrame
		RuntimeClip trim2 = new RuntimeClip(clip){ Begin = splitFrame, CroppedStart = (clip.CroppedStart - ((clip.Begin - splitFrame)))};
		this.removeOriginal = ClipMoveCommand.CreateRemoveFromTrack(clip, track);
		this.addFirstPart = ClipMoveCommand.CreateMoveToTrack(trim1, track);
		this.addSecondPart = ClipMoveCommand.CreateMoveToTrack(trim2, track);
	}


	/// <summary>
	/// The first part is added before the original is removed; Undo replays the three steps in
	/// exactly the reverse order.
	/// </summary>
	public void Execute(CurrentProject project){
		addFirstPart.Execute(project);
		removeOriginal.Execute(project);
		addSecondPart.Execute(project);
	}

	public void Undo([JetBrains.Annotations.NotNull] CurrentProject project){
		addSecondPart.Undo(project);
		removeOriginal.Undo(project);
		addFirstPart.Undo(project);
	}
}

}
