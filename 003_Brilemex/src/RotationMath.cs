/*
 * Works with Rotation values as three angles, choosing among equivalent angle triples the one
 * closest to a reference. AverageRotation converts a to radians, passes b's matrix to
 * NearestFromMatrix, and converts the result back to b's unit. NearestFromMatrix takes two
 * candidate triples from Rotation.FromMatrix and shifts each by whole turns toward the reference.
 * It then keeps the candidate with the smaller total absolute difference.
 */
namespace Brilemex
{
    using System;
    using global::Brilemex.Serialization;
    using UnityEngine;

    public static class RotationMath
    {
        /// <summary>
        /// The matrix is transposed here and again in NearestFromMatrix, so FromMatrix receives b's
        /// own matrix; the result is b's orientation in a's order and system, picked nearest to a,
        /// which must be in radians because the wrapping compares against π.
        /// </summary>
        public static Rotation AverageRotation(
            Rotation a,
            Rotation b)
            => NearestFromMatrix(
                a.ChangeUnit(RotationUnit.Radians),
                b.ToMatrix().transpose).ChangeUnit(b.Unit);

        /// <summary>
        /// オイラー角のジンバルロックを超えた箇所等も含めて、位置が最も近い方のオイラー角を探す。
        /// </summary>
        static Rotation WrapToNearest(
            Rotation rotation,
            Rotation reference)
        {
            var difference = new Rotation();

            for (var i = 0; i < 3; i++)
            {
                difference[i] = rotation[i] - reference[i];

                // Shifts by the whole number of turns nearest the difference; for rotation 7.0
                // against reference 0, floor(7 / 2π + 0.5) = 1, so the rotation becomes about
                // 0.717.
                if (difference[i] > Mathf.PI)
                {
                    rotation[i] -= Mathf.Floor(difference[i] / (2 * Mathf.PI) + .5f) * (2 * Mathf.PI);
                    difference[i] = rotation[i] - reference[i];
                }
                else if (difference[i] < -Mathf.PI)
                {
                    rotation[i] += Mathf.Floor(-difference[i] / (2 * Mathf.PI) + .5f) * (2 * Mathf.PI);
                    difference[i] = rotation[i] - reference[i];
                }
            }

            var pitchIndex = 1;
            var rollIndex = 2;

            // The index pair cycles so each axis is checked against the other two: i = 0 uses 1
            // and 2, i = 1 uses 2 and 0, and i = 2 uses 0 and 1; an axis still more than π off is
            // moved one turn only while both others stay within π/2.
            for (var i = 0; i < 3;)
            {
                if (Mathf.Abs(difference[i]) > Mathf.PI
                    && Mathf.Abs(difference[pitchIndex]) < Mathf.PI / 2
                    && Mathf.Abs(difference[rollIndex]) < Mathf.PI / 2)
                {
                    if (difference[i] > 0)
                    {
                        rotation[i] -= 2 * Mathf.PI;
                    }
                    else
                    {
                        rotation[i] += 2 * Mathf.PI;
                    }
                }

                pitchIndex = rollIndex;
                rollIndex = i++;
            }

            return rotation;
        }

        static Rotation NearestFromMatrix(
            Rotation reference,
            Matrix4x4 matrix)
        {
            var (b, c) = Rotation.FromMatrix(matrix.transpose,
                reference.Order, RotationUnit.Radians, reference.System);

            b = WrapToNearest(b, reference);
            c = WrapToNearest(c, reference);

            // Sums the absolute per-angle differences in radians; on a tie the first candidate, b,
            // is kept.
            var t1 = Math.Abs(b[0] - reference[0]) + Math.Abs(b[1] - reference[1]) + Math.Abs(b[2] - reference[2]);
            var t2 = Math.Abs(c[0] - reference[0]) + Math.Abs(c[1] - reference[1]) + Math.Abs(c[2] - reference[2]);

            return t1 > t2
                ? c
                : b;
        }
    }
}
