/*
 * Records an old and a new subtitle message and/or line set for one frame's annotation, so Execute
 * writes the new values and Undo writes the old ones back through a shared Apply.
 */
using System.Collections.Generic;

namespace Brilemex
{
    public sealed class SubtitleEditCommand : IUndoableAction
    {
        private readonly int _frame;

        private readonly IList<UnityEngine.Vector2[]> _newLines;

        private readonly string _newMessage;

        private readonly IList<UnityEngine.Vector2[]> _oldLines;

        private readonly string _oldMessage;

        /// <summary>
        /// Message-only edit: the null line sets leave lines untouched in both directions.
        /// </summary>
        public SubtitleEditCommand(int frame, string oldMessage, string newMessage) : this(frame, oldMessage, newMessage, null, null)
        {
        }

        /// <summary>
        /// Lines-only edit; messages stay as they are.
        /// </summary>
        public SubtitleEditCommand(int frame, IList<UnityEngine.Vector2[]> oldLines, IList<UnityEngine.Vector2[]> newLines) : this(frame, null, null, oldLines, newLines)
        {
        }

        public SubtitleEditCommand(int frame, string oldMessage, string newMessage, IList<UnityEngine.Vector2[]> oldLines, IList<UnityEngine.Vector2[]> newLines)
        {
            _frame = frame;
            _oldMessage = oldMessage;
            _newMessage = newMessage;
            _oldLines = oldLines;
            _newLines = newLines;
        }

        public void Execute(CurrentProject project)
        {
            Apply(project.Model, _frame, _newMessage, _newLines);
        }

        public void Undo(CurrentProject project)
        {
            Apply(project.Model, _frame, _oldMessage, _oldLines);
        }

        /// <summary>
        /// Looks up the first annotation whose Frame equals frameNumber, so one must exist at that
        /// frame; a null message or line set means that part is left unchanged.
        /// </summary>
        private static void Apply(TimelineController controller, int frameNumber, string message, IList<UnityEngine.Vector2[]> lines)
        {
            int frame = frameNumber;
            FrameAnnotation target = (controller.Annotations).Find(annotation => annotation.Frame == frame);
            if (message != null)
            {
                target.Message = message;
            }
            if (lines != null)
            {
                // Lines are replaced wholesale rather than merged.
                target.Lines.Clear();
                target.Lines.AddRange(lines);
            }
        }
    }
}
