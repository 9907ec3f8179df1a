/*
 * Holds a 3x4 intrinsics matrix (rows 0–2, columns 0–3) as doubles and upgrades it from V20 by
 * copying all twelve entries. Unlike ExtrinsicsMatrix.Upgrade, it applies no axis swap and no
 * float round trip, so values keep double precision.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V21
{
    public sealed class IntrinsicsMatrix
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

        [NotNull]
        public static IntrinsicsMatrix Upgrade([NotNull] V20.IntrinsicsMatrix old) =>
            new IntrinsicsMatrix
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
