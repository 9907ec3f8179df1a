using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// A note tied to one animation frame: drawn polylines plus a text message.
    /// </summary>
    public sealed class FrameAnnotation
    {
        /// <summary>
        /// The message starts as an empty string, so Message is not null unless set to null.
        /// </summary>
        private readonly StateCell<string> message = new StateCell<string>("", null, null);

        /// <summary>Creates a new instance with the given frame.</summary>
        /// <param name="frame">The frame time.</param>
        public FrameAnnotation(int frame)
        {
            // The frame is fixed for the annotation's lifetime; moving a note means creating a new
            // one.
            Frame = frame;
        }

        /// <summary>Creates a new instance with the given frame, lines data, and message.</summary>
        /// <param name="frame">The frame time.</param>
        /// <param name="message">The message of the annotation.</param>
        /// <param name="lines">The lines associated with the frame.</param>
        public FrameAnnotation(
            int frame,
            [NotNull] string message,
            [NotNull] IEnumerable<Vector2[]> lines)
        {
            Frame = frame;
            Message = message;
            // Lines is already initialized by its property initializer, so the given polylines are
            // appended to an empty list.
            Lines.AddRange(lines);
        }


        /// <summary>
        /// The current animation frame number.
        /// </summary>
        public int Frame { get; }

        /// <summary>The lines of this annotation, or empty if none.</summary>
        [NotNull]
        public TrackedList2<Vector2[]> Lines { get; } = new TrackedList2<Vector2[]>();


        /// <summary>
        /// The message of the annotation.
        /// </summary>
        public string Message
        {
            get => message.Value;
            set => message.Value = value;
        }

        /// <summary>Creates a new annotation from the serialized Annotation.</summary>
        /// <param name="a">The animation used to initialize this annotation.</param>
        /// <returns>A new instance initialized with the appropriate date.</returns>
        [Pure] public static FrameAnnotation FromAnnotation([NotNull] Annotation a)
        {
            // Message is set through the property so the change is recorded by its StateCell.
            var ac = new FrameAnnotation(a.Frame) {Message = a.Message};
            ac.Lines.AddRange(a.Lines);
            return ac;
        }

        /// <summary>Creates a serializable annotation instance.</summary>
        /// <returns>A new annotation.</returns>
        [Pure, NotNull] public Annotation ToAnnotation()
        {
            // The line arrays themselves are shared, not copied, so changing a point in one
            // changes it in the other.
            return new Annotation {Frame = Frame, Lines = Lines.ToArray(), Message = Message};
        }
    }
}
