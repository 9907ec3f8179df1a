/*
 * Upgrades a timeline annotation from V36 by copying its frame, message and jagged array of line
 * points unchanged, with no conversion.
 */
namespace Brilemex.Serialization.V37
{
    #pragma warning disable 0649
    using JetBrains.Annotations;
    using UnityEngine;

    public sealed class Annotation
    {
        public int Frame { get; set; }
        [NotNull] public string Message { get; set; }
        [NotNull] public Vector2[][] Lines { get; set; }

        [NotNull]
        public static Annotation Upgrade([NotNull] V36.Annotation old) =>
            new Annotation()
            {
                Frame = old.Frame,
                Message = old.Message,
                Lines = old.Lines,
            };
    }
}
