/*
 * Undoably moves only the out point of one take, selecting that take first if it is not already
 * selected.
 */
namespace Brilemex
{
  public sealed class SetOutPointCommand : IUndoableAction
  {
    private readonly PlayableTake _take;
    private readonly int? _newOut;
    private readonly int? _oldIn;
    private readonly int? _oldOut;

    public SetOutPointCommand
    (
      PlayableTake take,
      int? oldIn,
      int? oldOut,
      int? newOut
    )
    {
      _take = take;
      _oldIn = oldIn;
      _oldOut = oldOut;
      _newOut = newOut;
    }

    public void Execute(CurrentProject project)
    {
      if (!ReferenceEquals(project.ProjectData.SelectedTake, _take))
        project.ProjectData.SelectedTake = _take;
      _take.SetOutPoint(_newOut);
    }

    /// <summary>
    /// Writes both stored values through SetRange rather than only the out point, so the take's
    /// whole range returns to its state before Execute.
    /// </summary>
    public void Undo(CurrentProject project)
    {
      if (!ReferenceEquals(project.ProjectData.SelectedTake, _take))
        project.ProjectData.SelectedTake = _take;
      _take.SetRange(_oldIn, _oldOut);
    }
  }
}
