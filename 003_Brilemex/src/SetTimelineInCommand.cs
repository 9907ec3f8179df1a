/*
 * Undoably moves the project model's in point. Undo puts back both stored values together, so the
 * whole range returns to its prior state.
 */
namespace Brilemex
{
  public sealed class SetTimelineInCommand : IUndoableAction
  {
    private readonly int? _newIn;
    private readonly int? _oldIn;
    private readonly int? _oldOut;

    public SetTimelineInCommand
    (
      int? oldIn,
      int? oldOut,
      int? newIn
    )
    {
      _oldIn = oldIn;
      _oldOut = oldOut;
      _newIn = newIn;
    }

    public void Execute(CurrentProject project)
    {
      project.Model.SetInPoint(_newIn);
    }

    public void Undo(CurrentProject project)
    {
      project.Model.SetRange(_oldIn, _oldOut);
    }
  }
}
