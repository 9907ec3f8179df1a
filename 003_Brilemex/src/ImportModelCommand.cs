/*
 * Imports a model from a file path into a given slot and selects its rig. Undo removes the model
 * that sits at that same index in the project.
 */
using JetBrains.Annotations;
using Brilemex.Serialization;

namespace Brilemex {
    public sealed class ImportModelCommand : IUndoableAction {
        public ImportModelCommand(int index, BrilemexModelType modelType, [NotNull] string path, bool enforceTPoseOnImport) {
            m_index = index;
            m_modelType = modelType;
            m_path = path;
            m_enforceTPoseOnImport = enforceTPoseOnImport;
        }

        public void Execute(CurrentProject ctx) {
            ctx.ImportAndSelectRig(m_index, m_modelType, m_path, m_enforceTPoseOnImport);
        }

        public void Undo(CurrentProject ctx) {
            // The lookup is by index, so the model removed is whichever one is at m_index when
            // Undo runs.
            ctx.RemoveModel(ctx.ProjectData.Brilemexs[m_index]);
        }

        readonly int m_index;
        readonly BrilemexModelType m_modelType;
        [NotNull] readonly string m_path;
        readonly bool m_enforceTPoseOnImport;
    }
}
