/*
 * Stores an Euler rotation as three float angles plus enums for axis order, coordinate system and
 * unit, and upgrades the V46 form by copying the angles and casting each enum.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization {
    public sealed class EulerRotation {
        public float X {get;set;}
        public float Y {get;set;}
        public float Z {get;set;}
        public RotationOrder Order {get;set;}
        public CoordinateSystem System {get;set;}
        public RotationUnit Unit {get;set;}

        /// <summary>
        /// The casts map enums by numeric value, not by name.
        /// </summary>
        public static EulerRotation Upgrade([NotNull] global::Brilemex.Serialization.V46.EulerRotation old) {
            return new EulerRotation {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                Order = (RotationOrder)old.Order,
                System = (CoordinateSystem)old.System,
                Unit = (RotationUnit)old.Unit
            };
        }
    }
}
