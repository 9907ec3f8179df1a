/*
 * Undoably moves the project model's out point. Undo puts back both stored values together, so the
 * whole range returns to its prior state.
 */
namespace Brilemex
{
  public sealed class SetTimelineOutCommand : IUndoableAction
  {
    private readonly int? _newOut;
    private readonly int? _oldIn;
    private readonly int? _oldOut;

    public SetTimelineOutCommand
    (
      int? oldIn,
      int? oldOut,
      int? newOut
    )
    {
      _oldIn = oldIn;
      _oldOut = oldOut;
      _newOut = newOut;
    }

    public void Execute(CurrentProject project)
    {
      project.Model.SetOutPoint(_newOut);
    }

    public void Undo(CurrentProject project)
    {
      project.Model.SetRange(_oldIn, _oldOut);
    }
  }
}
