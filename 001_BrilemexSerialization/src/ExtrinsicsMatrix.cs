/*
 * Holds a full 4x4 camera extrinsics matrix as sixteen double fields named by row then column, and
 * builds it from the V46 form by copying every entry unchanged.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization {
    public sealed class ExtrinsicsMatrix {
        public double M00 {get;set;}
        public double M01 {get;set;}
        public double M02 {get;set;}
        public double M03 {get;set;}
        public double M10 {get;set;}
        public double M11 {get;set;}
        public double M12 {get;set;}
        public double M13 {get;set;}
        public double M20 {get;set;}
        public double M21 {get;set;}
        public double M22 {get;set;}
        public double M23 {get;set;}
        public double M30 {get;set;}
        public double M31 {get;set;}
        public double M32 {get;set;}
        public double M33 {get;set;}

        /// <summary>
        /// No entry is transformed or checked, so the V46 values carry over as stored; a new field
        /// must get its own line in the initializer below or it stays at 0.
        /// </summary>
        [NotNull]
        public static ExtrinsicsMatrix Upgrade([NotNull] global::Brilemex.Serialization.V46.ExtrinsicsMatrix old) {
            return new ExtrinsicsMatrix {
                M00 = old.M00,
                M01 = old.M01,
                M02 = old.M02,
                M03 = old.M03,
                M10 = old.M10,
                M11 = old.M11,
                M12 = old.M12,
                M13 = old.M13,
                M20 = old.M20,
                M21 = old.M21,
                M22 = old.M22,
                M23 = old.M23,
                M30 = old.M30,
                M31 = old.M31,
                M32 = old.M32,
                M33 = old.M33
            };
        }
    }
}
