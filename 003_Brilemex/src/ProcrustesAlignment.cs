/*
 * Aligns point sets, each stored as rows of x, y, z, to a common mean shape by iterated Procrustes
 * analysis, and returns one 4×4 transform per set. Each pass centers every set, optionally
 * rescales it to unit RMS spread, and rotates it onto the current mean. It then averages the sets
 * into a new mean and stops once that mean moves less than the tolerance. The sets are changed in
 * place, and each step prepends its inverse to that set's transform, so the transform tracks how
 * the original points reached their aligned positions. averageBuffer and pairBuffer are static and
 * reused across calls.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using static Brilemex.MatrixMath;

namespace Brilemex {
  public static class ProcrustesAlignment {
    /// <summary>
    /// Result storage for Average, reallocated only when the row or column count differs from the
    /// first set.
    /// </summary>
    private static double[,] averageBuffer;

    /// <summary>
    /// Aligns relative to the reference, so the returned matrix carries the target into the
    /// reference's original frame; both arrays are still modified in place.
    /// </summary>
    public static Matrix4x4 AlignPair([NotNull] double[,] reference, [NotNull] double[,] target, double tolerance = 1E-8, int maxIterations = 1024, bool keepScale = false) {
      pairBuffer.Clear();
      pairBuffer.Add(reference);
      pairBuffer.Add(target);
      return AlignAll(pairBuffer, true, tolerance, maxIterations, keepScale)[1];
    }

    [NotNull] public static Matrix4x4[] AlignAll([NotNull] List<double[,]> shapes, bool relativeToFirst = false, double tolerance = 1E-8, int maxIterations = 1024, bool keepScale = false) {
      // A single set is returned unchanged as the identity; an empty list gives an empty array.
      if (shapes.Count == 0) return new Matrix4x4[0];
      if (shapes.Count == 1) return new[] {Matrix4x4.identity};
      double[,] mean = null;
      Matrix4x4[] transforms = new Matrix4x4[shapes.Count];
      for (int shape = 0; shape < shapes.Count; shape++) transforms[shape] = Matrix4x4.identity;
      // Stops on convergence or after maxIterations passes; with maxIterations zero every
      // transform stays identity.
      for (int iteration = 0; iteration < maxIterations; iteration++) {
        CenterShapes(shapes, transforms);
        if (!keepScale) NormalizeScale(shapes, transforms);
        // The first pass aligns against the first set; later passes use the previous mean.
        if (mean == null) mean = shapes[0];
        AlignRotations(shapes, mean, transforms);
        double[,] newMean = Average(shapes);
        if (Distance(newMean, mean) < tolerance) break;
        // Average returns its shared buffer, so the mean must be copied; otherwise the next
        // Average would overwrite it and the distance test would compare the buffer with itself,
        // reading zero.
        mean = (double[,]) newMean.Clone();
      }

      if (relativeToFirst) {
        // Read once before the loop, so overwriting transforms[0] with roughly identity does not
        // change the matrix applied to later sets.
        Matrix4x4 first = transforms[0];
        for (int shape = 0; shape < transforms.Length; shape++) {
          transforms[shape] = first.inverse * transforms[shape];
          for (int point = 0; point < shapes[shape].GetLength(0); point++) {
            Vector3 position = new((float) shapes[shape][point, 0], (float) shapes[shape][point, 1], (float) shapes[shape][point, 2]);
            position = first.inverse.MultiplyPoint(position);
            shapes[shape][point, 0] = position.x;
            shapes[shape][point, 1] = position.y;
            shapes[shape][point, 2] = position.z;
          }
        }
      }

      return transforms;
    }

    private static void AlignRotations([NotNull] List<double[,]> shapes, [NotNull] double[,] mean, [NotNull] Matrix4x4[] transforms) {
      for (int shape = 0; shape < shapes.Count; shape++) {

        (double[,], double[], double[,]) svd = SingularValueDecomposition(
          Multiply(Transpose(mean), shapes[shape])
        );

        double[,] u = svd.Item1;
        double[,] v = svd.Item3;
        double[,] reflection = new double[3, 3];
        reflection[0, 0] = 1;
        reflection[1, 1] = 1;
        // u and v are orthogonal, so this determinant is +1 or -1; placing it in the last diagonal
        // slot keeps the result a proper rotation instead of a mirror image.
        reflection[2, 2] = Determinant(Multiply(u, v));
        double[,] rotationMatrix = Multiply(Multiply(u, reflection), v);
        Quaternion rotation = new Matrix4x4(new Vector4((float) rotationMatrix[0, 0], (float) rotationMatrix[0, 1], (float) rotationMatrix[0, 2], 0),
          new Vector4((float) rotationMatrix[1, 0], (float) rotationMatrix[1, 1], (float) rotationMatrix[1, 2], 0),
          new Vector4((float) rotationMatrix[2, 0], (float) rotationMatrix[2, 1], (float) rotationMatrix[2, 2], 0),
          new Vector4(0, 0, 0, 1)).rotation;
        // Coordinates pass through float Vector3 values, so each rotation pass rounds them to
        // single precision.
        for (int point = 0; point < shapes[shape].GetLength(0); point++) {
          Vector3 position = new((float) shapes[shape][point, 0], (float) shapes[shape][point, 1], (float) shapes[shape][point, 2]);
          Vector3 rotated = Quaternion.Inverse(rotation) * position;
          shapes[shape][point, 0] = rotated.x;
          shapes[shape][point, 1] = rotated.y;
          shapes[shape][point, 2] = rotated.z;
        }

        transforms[shape] = QuaternionExtensions.ToMatrix(rotation).inverse * transforms[shape];
      }
    }

    private static void NormalizeScale([NotNull] List<double[,]> shapes, [NotNull] Matrix4x4[] transforms) {
      for (int shape = 0; shape < shapes.Count; shape++) {
        double scale = 0;
        (double, double, double) centroid = Centroid(shapes[shape]);
        for (int point = 0; point < shapes[shape].GetLength(0); point++) {
          // Mean squared distance from the centroid, divided term by term: points (2,0,0) and
          // (-2,0,0) give (4 + 4) / 2 = 4, scale 2, and the points become ±1. If all points
          // coincide, scale is zero and the division yields NaN or infinite values.
          scale += (shapes[shape][point, 0] - centroid.Item1) * (shapes[shape][point, 0] - centroid.Item1) / shapes[shape].GetLength(0);
          scale += (shapes[shape][point, 1] - centroid.Item2) * (shapes[shape][point, 1] - centroid.Item2) / shapes[shape].GetLength(0);
          scale += (shapes[shape][point, 2] - centroid.Item3) * (shapes[shape][point, 2] - centroid.Item3) / shapes[shape].GetLength(0);
        }

        scale = Math.Sqrt(scale);
        for (int point = 0; point < shapes[shape].GetLength(0); point++) {
          shapes[shape][point, 0] /= scale;
          shapes[shape][point, 1] /= scale;
          shapes[shape][point, 2] /= scale;
        }

        Matrix4x4 scaling = Matrix4x4.Scale(new Vector3((float) scale, (float) scale, (float) scale));
        transforms[shape] = scaling.inverse * transforms[shape];
      }
    }


    private static void CenterShapes([NotNull] List<double[,]> shapes, [NotNull] Matrix4x4[] transforms) {
      for (int shape = 0; shape < shapes.Count; shape++) {
        (double, double, double) centroid = Centroid(shapes[shape]);
        for (int point = 0; point < shapes[shape].GetLength(0); point++) {
          shapes[shape][point, 0] -= centroid.Item1;
          shapes[shape][point, 1] -= centroid.Item2;
          shapes[shape][point, 2] -= centroid.Item3;
        }

        Matrix4x4 translation = Matrix4x4.Translate(new Vector3((float) centroid.Item1, (float) centroid.Item2, (float) centroid.Item3));
        transforms[shape] = translation.inverse * transforms[shape];
      }
    }

    private static (double, double, double) Centroid([NotNull] double[,] points) {
      double x = 0;
      double y = 0;
      double z = 0;
      for (int point = 0; point < points.GetLength(0); point++) {
        // Each coordinate is divided by the count as it is added; an empty array returns (0, 0,
        // 0).
        x += points[point, 0] / points.GetLength(0);
        y += points[point, 1] / points.GetLength(0);
        z += points[point, 2] / points.GetLength(0);
      }

      return (x, y, z);
    }

    [NotNull]
    private static double[,] Average([NotNull] List<double[,]> shapes) {
      // Size follows the first set, and every set is read over that same size.
      if (averageBuffer == null || averageBuffer.GetLength(0) != shapes[0].GetLength(0) || averageBuffer.GetLength(1) != shapes[0].GetLength(1))
        averageBuffer = new double[shapes[0].GetLength(0), shapes[0].GetLength(1)];
      for (int row = 0; row < averageBuffer.GetLength(0); row++)
      for (int column = 0; column < averageBuffer.GetLength(1); column++)
        averageBuffer[row, column] = 0;
      foreach (double[,] shape in shapes)
      for (int row = 0; row < averageBuffer.GetLength(0); row++)
      for (int column = 0; column < averageBuffer.GetLength(1); column++)
        averageBuffer[row, column] += shape[row, column] / shapes.Count;
      return averageBuffer;
    }

    /// <summary>
    /// Square root of the summed squared differences, taken over the first array's dimensions.
    /// </summary>
    private static double Distance([NotNull] double[,] first, [NotNull] double[,] second) {
      double sum = 0;
      for (int row = 0; row < first.GetLength(0); row++)
      for (int column = 0; column < first.GetLength(1); column++)
        sum += (first[row, column] - second[row, column]) * (first[row, column] - second[row, column]);
      return Math.Sqrt(sum);
    }

    /// <summary>
    /// Holds the two arrays for AlignPair; cleared and refilled on every call.
    /// </summary>
    [NotNull] private static readonly List<double[,]> pairBuffer = new List<double[,]>(2);
  }
}
