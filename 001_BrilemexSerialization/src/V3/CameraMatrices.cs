/*
 * Declares three value-type records of float properties for camera data: a 12-entry matrix, a
 * 16-entry matrix and a five-value coefficient set. As structs they default to all zeros and are
 * copied on every assignment.
 */
using UnityEngine;

namespace Brilemex.Serialization.V3
{
    public struct IntrinsicsMatrix
    {
        public float M00 { get; set; }
        public float M01 { get; set; }
        public float M02 { get; set; }
        public float M03 { get; set; }
        public float M10 { get; set; }
        public float M11 { get; set; }
        public float M12 { get; set; }
        public float M13 { get; set; }
        public float M20 { get; set; }
        public float M21 { get; set; }
        public float M22 { get; set; }
        public float M23 { get; set; }
    }

    public struct DistortionCoefficients
    {
        public float K1 { get; set; }
        public float K2 { get; set; }
        public float P1 { get; set; }
        public float P2 { get; set; }
        public float K3 { get; set; }
    }

    /// <summary>
    /// Holds sixteen entries, M00 through M33, against twelve in IntrinsicsMatrix; the two types
    /// are separate and no conversion between them is declared.
    /// </summary>
    public struct ExtrinsicsMatrix
    {
        public float M00 { get; set; }
        public float M01 { get; set; }
        public float M02 { get; set; }
        public float M03 { get; set; }
        public float M10 { get; set; }
        public float M11 { get; set; }
        public float M12 { get; set; }
        public float M13 { get; set; }
        public float M20 { get; set; }
        public float M21 { get; set; }
        public float M22 { get; set; }
        public float M23 { get; set; }
        public float M30 { get; set; }
        public float M31 { get; set; }
        public float M32 { get; set; }
        public float M33 { get; set; }
    }
}
