/*
 * Fits circles to points by least squares, returning center and radius or null when the fit fails.
 * FitCircle2D solves in the plane. FitCircle3D fits a plane with PlaneFitter, and FitCircleOnPlane
 * flattens the points into that plane's 2D coordinates, fits there and maps the center back to
 * world space. FitSphere fits the x and z coordinates directly and takes the mean y as the height.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brilemex
{
    using static System.Math;
    using UnityEngine;
    
    public static class CircleFitter
    {
        public static BoundingSphere<Vector2>? FitCircle2D(IReadOnlyCollection<Vector2> points)
        {
            // Each paired term below is n times a raw sum minus a product of plain sums, which is
            // n squared times a centered moment; the center solves a 2 by 2 linear system built
            // from these terms.
            var n = points.Count;
            var sumX = points.Sum(p => p.x);
            var sumX2 = points.Sum(p => p.x * p.x);
            var sumY = points.Sum(p => p.y);
            var sumY2 = points.Sum(p => p.y * p.y);
            var sumXY = n * points.Sum(p => p.x * p.y) - sumX * sumY;
            var sumXX = n * sumX2 - sumX * sumX;
            var sumYY = n * sumY2 - sumY * sumY;
            var sumXXX = n * points.Sum(p => p.x * p.x * p.x) - sumX2 * sumX;
            var sumYYY = n * points.Sum(p => p.y * p.y * p.y) - sumY2 * sumY;
            var sumXXY = n * points.Sum(p => p.x * p.x * p.y) - sumX2 * sumY;
            var sumXYY = n * points.Sum(p => p.y * p.y * p.x) - sumY2 * sumX;
            
            // The center comes from Cramer's rule. The shared denominator is zero for collinear or
            // coinciding points, and every term is zero for an empty collection, so the float
            // division gives NaN or infinity. For (1,0), (0,1), (-1,0), (0,-1): n = 4, sumXX =
            // sumYY = 8 and every other term is 0, so x = y = 0.
            var x = ((sumXXX + sumXYY) * sumYY - (sumYYY + sumXXY) * sumXY) / (2 * (sumXX * sumYY - sumXY * sumXY));
            var y = ((sumYYY + sumXXY) * sumXX - (sumXXX + sumXYY) * sumXY) / (2 * (sumXX * sumYY - sumXY * sumXY));
            
            // The radius is the root of the mean squared distance to the center, expanded into the
            // stored sums; in the example it is sqrt((2 + 2) / 4) = 1.
            var a = Sqrt((sumX2 + sumY2 - 2f * x * sumX - 2f * y * sumY) / n + x * x + y * y);
            
            // A NaN or infinite center is logged as a warning and returned as null, so callers
            // must handle a missing circle.
            if (double.IsNaN(x) || double.IsNaN(y) || double.IsNaN(y) ||
                double.IsInfinity(x) || double.IsInfinity(y) || double.IsInfinity(y))
            {
                Debug.LogWarning($"Failed to calculate 2d circle, x = {x}, y = {y}");
                return null;
            }
            
            return new BoundingSphere<Vector2>(new Vector2((float)x, (float)y), (float) a);
        }
        
        public static BoundingSphere<Vector3>? FitCircle3D(IReadOnlyList<Vector3> circlePlane)
        {
            return FitCircleOnPlane(circlePlane, PlaneFitter.FitPlane(circlePlane));
        }
        
        public static BoundingSphere<Vector3>? FitCircleOnPlane(IReadOnlyList<Vector3> circlePlane, PlaneBasis? transform)
        {
            if (transform is not { } flatten)
            {
                return null;
            }
            
            // ToLocal keeps only the components along AxisX and AxisY, so any spread along the
            // normal is ignored. The radius is copied unchanged, which matches world units when
            // those axes are orthonormal.
            var circle2d = FitCircle2D(circlePlane.Select(flatten.ToLocal)
                .ToList());
            
            if (circle2d is not { } circle)
            {
                return null;
            }
            
            return new BoundingSphere<Vector3>
            {
                radius = circle.radius,
                center = flatten.ToWorld(circle.center),
            };
        }
        
        /// <summary>
        /// Fits a circle to the x and z coordinates of the points, placed at their mean height
        /// </summary>
        /// <param name="points">The list of 3d points</param>
        /// <returns>The fitted circle, or null if it could not be calculated</returns>
        public static BoundingSphere<Vector3>? FitSphere(IReadOnlyCollection<Vector3> points)
        {
            var n = points.Count;
            var sumX = points.Sum(p => p.x);
            var sumX2 = points.Sum(p => p.x * p.x);
            var sumZ = points.Sum(p => p.z);
            var sumZ2 = points.Sum(p => p.z * p.z);
            var sumXZ = n * points.Sum(p => p.x * p.z) - sumX * sumZ;
            var sumXX = n * sumX2 - sumX * sumX;
            var sumZZ = n * sumZ2 - sumZ * sumZ;
            var sumXXX = n * points.Sum(p => p.x * p.x * p.x) - sumX2 * sumX;
            var sumYYY = n * points.Sum(p => p.z * p.z * p.z) - sumZ2 * sumZ;
            var sumXXZ = n * points.Sum(p => p.x * p.x * p.z) - sumX2 * sumZ;
            var sumXZZ = n * points.Sum(p => p.z * p.z * p.x) - sumZ2 * sumX;
            
            var x = ((sumXXX + sumXZZ) * sumZZ - (sumYYY + sumXXZ) * sumXZ) / (2 * (sumXX * sumZZ - sumXZ * sumXZ));
            var z = ((sumYYY + sumXXZ) * sumXX - (sumXXX + sumXZZ) * sumXZ) / (2 * (sumXX * sumZZ - sumXZ * sumXZ));
            
            var r = Sqrt((sumX2 + sumZ2 - 2f * x * sumX - 2f * z * sumZ) / n + x * x + z * z);
            // The height is averaged in double and takes no part in the fit. For (1,5,0), (0,7,1),
            // (-1,5,0), (0,7,-1) the result is center (0,6,0) with radius 1.
            var y = points.Sum(p => (double)p.y) / n;
            
            if (double.IsNaN(x) || double.IsNaN(y) || double.IsNaN(z) ||
                double.IsInfinity(x) || double.IsInfinity(y) || double.IsInfinity(z))
            {
                Debug.LogWarning($"Failed to calculate 3d circle, x = {x}, y = {y}, z = {z}");
                return null;
            }
            
            return new BoundingSphere<Vector3>(new Vector3((float)x, (float)y, (float)z), (float)r);
        }
    }
    
}
