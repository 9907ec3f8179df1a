/*
 * Holds one timeline annotation (a frame number, polylines of 2D points and a message) and
 * converts the V46 form into it by copying those three fields one to one.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization {
    public sealed class Annotation {
        /// <summary>
        /// Associated frame.
        /// </summary>
        public int Frame {get;set;}

        /// <summary>
        /// Points to draw.
        /// </summary>
        [NotNull]
        public Vector2[][] Lines {get;set;}

        /// <summary>
        /// Message to display.
        /// </summary>
        [NotNull]
        public string Message {get;set;}

        /// <summary>
        /// The fields pass through without change, so a null old throws on the first property read.
        /// </summary>
        [NotNull]
        public static Annotation Upgrade([NotNull] global::Brilemex.Serialization.V46.Annotation old) {
            return new Annotation {
                Frame = old.Frame,
                Message = old.Message,
                Lines = old.Lines
            };
        }
    }
}
