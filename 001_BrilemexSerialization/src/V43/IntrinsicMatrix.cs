/*
 * Holds a V43 intrinsics matrix of twelve doubles, M00 to M23, and copies it unchanged from V42.
 * From builds a preset V42 matrix from an image width and height.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V43
{
    public sealed class IntrinsicMatrix
    {
        public double M00 { get; set; }

        public double M01 { get; set; }

        public double M02 { get; set; }

        public double M03 { get; set; }

        public double M10 { get; set; }

        public double M11 { get; set; }

        public double M12 { get; set; }

        public double M13 { get; set; }

        public double M20 { get; set; }

        public double M21 { get; set; }

        public double M22 { get; set; }

        public double M23 { get; set; }

        /// <summary>
        /// Both diagonal terms M00 and M11 are 0.6 times the width, and M02 and M12 are half the
        /// width and half the height. For example, 1280 by 720 gives M00 = M11 = 768, M02 = 640,
        /// M12 = 360 and M22 = 1. Every other entry is zero. Dividing by 2.0 keeps odd sizes exact:
        /// a width of 1281 gives 640.5. The return type is the V42 matrix, not this class.
        /// </summary>
        public static V42.IntrinsicMatrix From(int width, int height)
        {
            return new V42.IntrinsicMatrix
            {
                M00 = width * 0.6,
                M01 = 0.0,
                M02 = width / 2.0,
                M03 = 0.0,
                M10 = 0.0,
                M11 = width * 0.6,
                M12 = height / 2.0,
                M13 = 0.0,
                M20 = 0.0,
                M21 = 0.0,
                M22 = 1.0,
                M23 = 0.0
            };
        }

        [NotNull]
        public static IntrinsicMatrix Upgrade([NotNull] V42.IntrinsicMatrix old)
        {
            return new IntrinsicMatrix
            {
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
