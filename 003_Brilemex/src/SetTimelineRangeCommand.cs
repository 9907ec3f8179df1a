/*
 * Undoably sets the project model's in and out points together, storing the previous pair for
 * Undo.
 */
using JetBrains.Annotations;

namespace Brilemex
{
  public sealed class SetTimelineRangeCommand : IUndoableAction
  {
    private readonly int? _newIn;
    private readonly int? _newOut;
    private readonly int? _oldIn;
    private readonly int? _oldOut;

    public SetTimelineRangeCommand
    (
      int? oldIn,
      int? oldOut,
      int? newIn,
      int? newOut
    )
    {
      _oldIn = oldIn;
      _oldOut = oldOut;
      _newIn = newIn;
      _newOut = newOut;
    }

    /// <summary>
    /// Reads the old pair from the controller at the moment of creation, so it must be called
    /// before the range changes. Execute and Undo write to project.Model, not to this controller.
    /// </summary>
    [NotNull]
    public static SetTimelineRangeCommand CreateRange
    (
        [NotNull]
        TimelineController timeline,
        int? newIn,
        int? newOut
    ) => new
    (
      timeline.In,
      timeline.Out,
      newIn,
      newOut
    );

    public void Execute(CurrentProject project)
    {
      project.Model.SetRange(_newIn, _newOut);
    }

    public void Undo(CurrentProject project)
    {
      project.Model.SetRange(_oldIn, _oldOut);
    }
  }
}
