/*
 * Wraps several undoable actions as one, running them in list order and undoing them in reverse.
 */
using JetBrains.Annotations;
using System.Collections.Generic;

namespace Brilemex {
    public sealed class CommandSequence : IUndoableAction {
        public CommandSequence([NotNull] IReadOnlyList<IUndoableAction> commands) {
            m_commands = commands;
        }

        public void Execute(CurrentProject ctx) {
            for (int i = 0; i < m_commands.Count; i++) {
                m_commands[i].Execute(ctx);
            }
        }

        public void Undo(CurrentProject ctx) {
            // Reverse order lets each Undo see the state its own Execute left, so commands 0, 1, 2
            // undo as 2, 1, 0.
            for (int i = m_commands.Count - 1; i >= 0; i--) {
                m_commands[i].Undo(ctx);
            }
        }

        [NotNull] readonly IReadOnlyList<IUndoableAction> m_commands;
    }
}
