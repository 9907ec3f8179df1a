/*
 * Fits a plane to 3D points and stores it as an origin, two in-plane axes and a normal, with
 * conversions between world points and 2D plane coordinates. FitPlane centers the points on their
 * centroid, builds a 3 by 3 scatter matrix from them and reads the axes from the columns of that
 * matrix's decomposition.
 */
using System.Linq;
using UnityEngine;

namespace Brilemex
{
    public struct PlaneBasis
    {
        public Vector3 AxisX;
        public Vector3 Normal;
        public Vector3 Origin;
        public Vector3 AxisY;
        
        public Vector3 ToWorld(Vector2 coord)
        {
            return AxisX * coord.x + AxisY * coord.y + Origin;
        }
        
        /// <summary>
        /// Projects the offset from Origin onto the two axes and never uses Normal. With
        /// orthonormal axes, ToWorld(ToLocal(p)) therefore gives the projection of p onto the
        /// plane.
        /// </summary>
        public Vector2 ToLocal(Vector3 worldSpace)
        {
            return new Vector2(Vector3.Dot(AxisX, worldSpace - Origin),
                Vector3.Dot(AxisY, worldSpace - Origin));
        }
    }
    
    public static class PlaneFitter
    {
        public static PlaneBasis? FitPlane(System.Collections.Generic.IReadOnlyList<Vector3> points)
        {
            if (points.Count == 0)
            {
                return null;
            }
            
            var centroid = points.Aggregate(Vector3.zero, (p, a) => p + a) / points.Count;
            var principalComponents = ComputePrincipalComponents(points.Select(point => point - centroid).ToList());
            var matrix = principalComponents.eigenvectors;
            
            // Column 0 becomes AxisY, column 1 becomes AxisX and column 2 becomes Normal, and each
            // is normalized.
            var basis = new Vector3((float)matrix[0, 0], (float)matrix[1, 0], (float)matrix[2, 0]);
            var basis2 = new Vector3((float)matrix[0, 1], (float)matrix[1, 1], (float)matrix[2, 1]);
            var basis3 = new Vector3((float)matrix[0, 2], (float)matrix[1, 2], (float)matrix[2, 2]);
            
            return new PlaneBasis
            {
                Normal = basis3.normalized, 
                AxisY = basis.normalized,
                AxisX = basis2.normalized,
                Origin = centroid,
            };
        }
        
        private static (double[] singularValues, double[,] eigenvectors, double[,] rightVectors) ComputePrincipalComponents(System.Collections.Generic.IReadOnlyList<Vector3> points)
        {
            var data = new double[3, points.Count];
            var rows = data.GetLength(0);
            var columns = data.GetLength(1);
            var singularValues = new double[rows];
            var rightVectors = new double[columns, columns];
            
            for (var i = 0; i < points.Count; i++)
            {
                data[0, i] = points[i].x;
                data[1, i] = points[i].y;
                data[2, i] = points[i].z;
            }
            
            // The product is 3 by 3 whatever the point count, with entry (i, j) summing coordinate
            // i times coordinate j. Offsets (1,0,0), (-1,0,0), (0,2,0), (0,-2,0) give the diagonal
            // (2, 8, 0), where the zero marks z as the direction without spread.
            var decomposition = MatrixMath.SingularValueDecomposition(MatrixMath.Multiply(data, MatrixMath.Transpose(data)));
            var eigenvectors = decomposition.Item1;
            var eigenvalues = decomposition.Item2;
            
            for (var k = 0; k < rows; k++)
            {
                // Square roots turn values of the scatter matrix into values of the coordinate
                // matrix itself. Max with zero keeps a slightly negative rounding result from
                // producing NaN.
                singularValues[k] = System.Math.Sqrt(System.Math.Max(0d, eigenvalues[k]));
            }
            
            return (singularValues, eigenvectors, rightVectors);
        }
    }
}
