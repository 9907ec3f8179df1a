/*
 * A note at a given frame, with a message and arrays of 2D points; it has no Upgrade method.
 */
using UnityEngine;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V31
{
    public sealed class Annotation
    {
        public int Frame { get; set; }
        [NotNull] public string Message { get; set; }
        [NotNull] public Vector2[][] Lines { get; set; }
    }
}
