/*
 * Undoably moves only the in point of one take, selecting that take first if it is not already
 * selected.
 */
namespace Brilemex
{
  public sealed class SetInPointCommand : IUndoableAction
  {
    private readonly PlayableTake _take;
    private readonly int? _newIn;
    private readonly int? _oldIn;
    private readonly int? _oldOut;

    public SetInPointCommand
    (
      PlayableTake take,
      int? oldIn,
      int? oldOut,
      int? newIn
    )
    {
      _take = take;
      _oldIn = oldIn;
      _oldOut = oldOut;
      _newIn = newIn;
    }

    public void Execute(CurrentProject project)
    {
      if (!ReferenceEquals(project.ProjectData.SelectedTake, _take))
        project.ProjectData.SelectedTake = _take;
      _take.SetInPoint(_newIn);
    }

    /// <summary>
    /// Writes both stored values through SetRange rather than only the in point, so the take's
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
