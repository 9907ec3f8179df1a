using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V34 {
    /// <summary>
    /// Annotation a.k.a text note
    /// </summary>
    /// <seealso cref="V33.Annotation"/>
    public sealed class Annotation {
        /// <summary>
        /// The text that the annotation contains
        /// </summary>
        [NotNull]
        public string Message { get; set; }
        /// <summary>
        /// The frame where the annotation is placed
        /// </summary>
        public int Frame { get; set; }
        /// <summary>
        /// Drawing done by the user with the pen tool on top of the video
        /// </summary>
        [NotNull]
        public Vector2[][] Lines { get; set; }

        /// <summary>
        /// Upgrades a V33 annotation to V34
        /// </summary>
        /// <param name="old">V33 annotation</param>
        /// <returns>V34 annotation</returns>
        [NotNull]
        public static Annotation Upgrade([NotNull] V33.Annotation old) {
            // The Lines jagged array is assigned by reference, so the stroke points are shared
            // with the V33 annotation. Frame stays a frame index and is not rescaled.
            return new Annotation {
                Frame = old.Frame,
                Message = old.Message,
                Lines = old.Lines
            };
        }
    }
}
