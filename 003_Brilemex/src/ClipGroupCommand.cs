/*
 * Removes the links among a fixed set of clips on Execute, and Undo links the same set again.
 */
using JetBrains.Annotations;
using System.Linq;

namespace Brilemex {
    public sealed class ClipGroupCommand : IUndoableAction {
        public ClipGroupCommand([NotNull, ItemNotNull] RuntimeClip[] group) {
            m_group = group;
        }

        [NotNull]
        public static ClipGroupCommand FromClip([NotNull] RuntimeClip clip) {
            // The group is the clip's neighbors followed by the clip itself, so neighbors A and B
            // with clip C give [A, B, C].
            return new ClipGroupCommand(clip.NeighborClips.Append(clip).ToArray());
        }

        public void Execute(CurrentProject ctx) {
            ctx.Model.ClearLinks(m_group);
        }

        public void Undo(CurrentProject ctx) {
            ctx.Model.LinkClips(m_group);
        }

        [NotNull] readonly RuntimeClip[] m_group;
    }
}
