/*
 * Paired Execute and Undo on a CurrentProject, each requiring a non-null project.
 */
using JetBrains.Annotations;

namespace Brilemex
{
    public interface IUndoableAction
    {
        void Execute([NotNull] CurrentProject project);

        void Undo([NotNull] CurrentProject project);
    }
}
