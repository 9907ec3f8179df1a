/*
 * Holds minimum and maximum eye rotation on the vertical and horizontal axes, and copies the four
 * values one by one to and from EyeRemapValues, their serializable form. The values are stored as
 * given, with no checks on their order or range.
 */
using JetBrains.Annotations;
using Brilemex.Serialization;

namespace Brilemex
{
    /// <summary>
    /// Rotation limits of the eyes, convertible to and from their serializable form
    /// </summary>
    public sealed class EyeRemapRange
    {
        public EyeRemapRange()
        {
            // By default both axes span -180 to 180.
            MinVertical = -180;
            MaxVertical = 180;
            MinHorizontal = -180;
            MaxHorizontal = 180;
        }
        
        /// <summary>
        /// Arguments come vertical first, with each minimum before its maximum, which differs from
        /// the order of the properties below.
        /// </summary>
        public EyeRemapRange(float minVertical,
            float maxVertical,
            float minHorizontal,
            float maxHorizontal)
        {
            MinVertical = minVertical;
            MaxVertical = maxVertical;
            MinHorizontal = minHorizontal;
            MaxHorizontal = maxHorizontal;
        }
        
        public float MaxHorizontal { get; set; }
        public float MaxVertical { get; set; }
        public float MinHorizontal { get; set; }
        public float MinVertical { get; set; }
        
        [NotNull]
        public static EyeRemapRange FromValues([NotNull]EyeRemapValues eyeRemap)
        {
            return new EyeRemapRange(eyeRemap.MinVertical, eyeRemap.MaxVertical, eyeRemap.MinHorizontal, eyeRemap.MaxHorizontal);
        }

        /// <summary>
        /// Creates equivalent serializable data
        /// </summary>
        [NotNull]
        public EyeRemapValues ToValues()
        {
            // Each call returns a new instance, so later edits to it leave this range unchanged.
            return new EyeRemapValues
            {
                MinVertical = this.MinVertical,
                MaxVertical = this.MaxVertical,
                MinHorizontal = this.MinHorizontal,
                MaxHorizontal = this.MaxHorizontal,
            };
        }
    }
}
