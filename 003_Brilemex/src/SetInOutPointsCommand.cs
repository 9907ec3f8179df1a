/*
 * Undoably sets both the in and out points of one take, first making that take the selected one.
 * Execute and Undo differ only in which stored pair they pass to SetRange.
 */
namespace Brilemex
{
  public sealed class SetInOutPointsCommand : IUndoableAction
  {
    private readonly PlayableTake _take;
    private readonly int? _newIn;
    private readonly int? _newOut;
    private readonly int? _oldIn;
    private readonly int? _oldOut;

    public SetInOutPointsCommand
    (
      PlayableTake take,
      int? oldIn,
      int? oldOut,
      int? newIn,
      int? newOut
    )
    {
      _take = take;
      _oldIn = oldIn;
      _oldOut = oldOut;
      _newIn = newIn;
      _newOut = newOut;
    }

    /// <summary>
    /// Captures the take's current In and Out as the undo values, so it must be called before the
    /// range is changed. For example, with In 10 and Out 50, a request for 20 and 40 undoes back to
    /// 10 and 50.
    /// </summary>
    public static SetInOutPointsCommand CreateRange
    (
      PlayableTake take,
      int? newIn,
      int? newOut
    ) => new
    (
      take,
      take.In,
      take.Out,
      newIn,
      newOut
    );

    public void Execute(CurrentProject project)
    {
      // Assigns the selection only when a different take is selected, so the edit always lands on
      // the take it was recorded for.
      if (!ReferenceEquals(project.ProjectData.SelectedTake, _take))
        project.ProjectData.SelectedTake = _take;
      _take.SetRange(_newIn, _newOut);
    }

    public void Undo(CurrentProject project)
    {
      if (!ReferenceEquals(project.ProjectData.SelectedTake, _take))
        project.ProjectData.SelectedTake = _take;
      _take.SetRange(_oldIn, _oldOut);
    }
  }
}
