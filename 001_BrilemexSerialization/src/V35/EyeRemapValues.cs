using JetBrains.Annotations;

namespace Brilemex.Serialization.V35
{
    /// <summary>
    /// Values that can be configured to remap eye rotation to the range of specified values.
    /// </summary>
    public sealed class EyeRemapValues
    {
        /// <summary>
        /// Min vertical eye rotation angle in degrees.
        /// </summary>
        public float MinVertical { get; set; }

        /// <summary>
        /// Max vertical eye rotation angle in degrees.
        /// </summary>
        public float MaxVertical { get; set; }

        /// <summary>
        /// Min horizontal eye rotation angle in degrees.
        /// </summary>
        public float MinHorizontal { get; set; }

        /// <summary>
        /// Max horizontal eye rotation angle in degrees.
        /// </summary>
        public float MaxHorizontal { get; set; }

        /// <summary>
        /// Builds a V35 copy of the V34 eye remap values. The four angles are copied as they are,
        /// so a min above its max in an old file stays that way after the upgrade.
        /// </summary>
        [NotNull]
        public static EyeRemapValues Upgrade([NotNull] V34.EyeRemapValues old)
        {
            // Floats are copied by value, so the new object shares nothing with the old one.
            return new EyeRemapValues
            {
                MinVertical = old.MinVertical,
                MaxVertical = old.MaxVertical,
                MinHorizontal = old.MinHorizontal,
                MaxHorizontal = old.MaxHorizontal,
            };
        }
    }
}
