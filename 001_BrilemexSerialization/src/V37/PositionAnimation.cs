/*
 * Holds three position curves together with their unit and coordinate system, and carries the
 * curves over from V36 unchanged.
 */
namespace Brilemex.Serialization.V37
{
    #pragma warning disable 0649

    using JetBrains.Annotations;
    using UnityEngine;

    public sealed class PositionAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        public PositionUnit Unit { get; set; }
        public CoordinateSystem System { get; set; }

        /// <summary>
        /// Unit and System are cast from the V36 enums by numeric value, not by name, so matching
        /// numbers decide the result. A number with no defined member is kept without error.
        /// </summary>
        [NotNull]
        public static PositionAnimation Upgrade([NotNull] V36.PositionAnimation old) =>
            new PositionAnimation()
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                Unit = (PositionUnit)old.Unit,
                System = (CoordinateSystem)old.System,
            };
    }
}
