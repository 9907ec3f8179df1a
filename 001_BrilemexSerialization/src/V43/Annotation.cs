/*
 * Holds a V43 annotation at one frame, with a message and drawn lines, copied from V42.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V43
{
    public sealed class Annotation
    {
        public int Frame { get; set; }

        [NotNull]
        public Vector2[][] Lines { get; set; }

        [NotNull]
        public string Message { get; set; }

        [NotNull]
        public static Annotation Upgrade([NotNull] V42.Annotation old)
        {
            // Lines is assigned by reference, so the jagged Vector2 arrays are shared with the V42
            // object.
            return new Annotation
            {
                Frame = old.Frame,
                Message = old.Message,
                Lines = old.Lines
            };
        }
    }
}
