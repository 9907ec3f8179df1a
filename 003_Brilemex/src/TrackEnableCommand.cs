/*
 * Shows a timeline track as an undoable command that identifies the track by its position in the
 * track list.
 */
using JetBrains.Annotations;

namespace Brilemex
{
  public sealed class TrackEnableCommand : IUndoableAction
  {
    private readonly int _trackIndex; // track index

    public TrackEnableCommand(int trackIndex)
    {
      _trackIndex = trackIndex;
    }

    /// <summary>
    /// Resolves the track to an index once, at creation, so the command later acts on whatever
    /// track sits at that position.
    /// </summary>
    public static TrackEnableCommand CreateForTrack
    (
      [NotNull]
      TimelineController timeline,
      [NotNull]
      TimelineTrack track
    ) => new(timeline.Tracks.IndexOf(track));

    public void Execute(CurrentProject project)
    {
      project.Model.Tracks[_trackIndex].Visible = true;
    }

    /// <summary>
    /// Always sets Visible to false; the visibility the track had before Execute is not stored.
    /// </summary>
    public void Undo(CurrentProject project)
    {
      project.Model.Tracks[_trackIndex].Visible = false;
    }
  }
}
