/*
 * Holds a 3x4 intrinsics matrix as twelve doubles; From builds a default V46 matrix from an image
 * size, and Upgrade turns a V46 matrix into this form by copying every entry.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization {
    public sealed class IntrinsicMatrix {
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

        /// <summary>
        /// Returns the V46 type. M00 and M11 both come from width times 0.6, and M02 and M12 are
        /// half of each dimension: a 1920x1080 image gives M00 = M11 = 1152, M02 = 960, M12 = 540,
        /// M22 = 1, and every other entry 0.
        /// </summary>
        public static global::Brilemex.Serialization.V46.IntrinsicMatrix From(int width, int height) {
            return new global::Brilemex.Serialization.V46.IntrinsicMatrix {
                M00 = width * .6d,
                M01 = 0d,
                M02 = width / 2d,
                M03 = 0d,
                M10 = 0d,
                M11 = width * .6d,
                M12 = height / 2d,
                M13 = 0d,
                M20 = 0d,
                M21 = 0d,
                M22 = 1d,
                M23 = 0d
            };
        }

        /// <summary>
        /// Copies the entries unchanged, with no check.
        /// </summary>
        [NotNull]
        public static IntrinsicMatrix Upgrade([NotNull] global::Brilemex.Serialization.V46.IntrinsicMatrix old) {
            return new IntrinsicMatrix {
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
                M23 = old.M23
            };
        }
    }
}
