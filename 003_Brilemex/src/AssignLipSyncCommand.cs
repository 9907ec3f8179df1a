/*
 * Sets a take's lip-sync blend-shape curves on Execute, and Undo sets the lip-sync to null rather
 * than restoring an earlier value.
 */
#nullable enable

using JetBrains.Annotations;

namespace Brilemex {
    public sealed class AssignLipSyncCommand : IUndoableAction {
        /// <summary>
        /// Both arguments are marked NotNull and are stored as given.
        /// </summary>
        public AssignLipSyncCommand([NotNull] PlayableTake take, [NotNull] BlendShapeCurves lipSyncAnimation) {
            m_take = take;
            m_lipSyncAnimation = lipSyncAnimation;
        }

        public void Execute(CurrentProject ctx) {
            m_take.AnimationBundle.LipSync = m_lipSyncAnimation;
        }

        public void Undo(CurrentProject ctx) {
            m_take.AnimationBundle.LipSync = null;
        }

        [NotNull] readonly BlendShapeCurves m_lipSyncAnimation;
        [NotNull] readonly PlayableTake m_take;
    }
}
