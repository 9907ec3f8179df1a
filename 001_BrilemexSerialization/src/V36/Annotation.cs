/*
 * Holds a note at one frame with a message and drawn lines, and copies it from V35. Lines is the
 * same jagged array object as in old, not a copy.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V36
{
    public sealed class Annotation
    {
        public int Frame { get; set; }
        [NotNull] public string Message { get; set; }
        [NotNull] public Vector2[][] Lines { get; set; }

        [NotNull]
        public static Annotation Upgrade([NotNull] V35.Annotation old)
        {
            return new Annotation()
            {
                Frame = old.Frame,
                Message = old.Message,
                Lines = old.Lines
            };
        }
    }
}
