/*
 * Twelve doubles, M00 to M23, with an Upgrade that copies each one by name. A factory also builds
 * an old-schema matrix from a width and a height.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V42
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
        /// Only width and height are used. For example, 1920 by 1080 gives M00 and M11 of 1152, M02
        /// of 960, M12 of 540, M22 of 1 and zero elsewhere. Dividing by 2.0 keeps odd sizes exact,
        /// so a height of 1081 gives 540.5.
        /// </summary>
        public static V41.IntrinsicMatrix From(int width, int height) =>
            new V41.IntrinsicMatrix
            {
                M00 = width * 0.6, M01 = 0, M02 = width / 2.0, M03 = 0, M10 = 0, M11 = width * 0.6,
                M12 = height / 2.0, M13 = 0, M20 = 0, M21 = 0, M22 = 1, M23 = 0,
            };

        [NotNull]
        public static IntrinsicMatrix Upgrade([NotNull] V41.IntrinsicMatrix old) =>
            new IntrinsicMatrix
            {
                M00 = old.M00, M01 = old.M01, M02 = old.M02, M03 = old.M03, M10 = old.M10, M11 = old.M11,
                M12 = old.M12, M13 = old.M13, M20 = old.M20, M21 = old.M21, M22 = old.M22, M23 = old.M23,
            };
    }
}
