/*
 * Adds a frame annotation with a message and line strokes on Execute. Undo removes an annotation
 * by its frame number, not by the instance that was added.
 */
#nullable enable

using UnityEngine;

namespace Brilemex {
    public sealed class MarkerCommand : IUndoableAction {
        public MarkerCommand(int frame, string message, Vector2[][] lines) {
            m_frame = frame;
            m_message = message;
            m_lines = lines;
        }

        public void Execute(CurrentProject ctx) {
            ctx.Model.Annotations.Add(new FrameAnnotation(m_frame, m_message, m_lines));
        }

        public void Undo(CurrentProject ctx) {
            ctx.Model.RemoveAnnotationAtFrame(m_frame);
        }

        readonly int m_frame;
        readonly string m_message;
        readonly Vector2[][] m_lines;
    }
}
