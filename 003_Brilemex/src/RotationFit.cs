/*
 * Estimates the rotation that best maps one set of 3D points onto another, after both sets are
 * centered and each target point is rescaled to its source point's length. Points become matrix
 * rows, the cross-covariance A-transposed-times-B goes through singular value decomposition, and
 * its outer factors are combined with a determinant-based sign on the last axis before Unity turns
 * the result into a quaternion.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex;

public static class RotationFit
{
	public static Quaternion RotationBetweenCentered(Vector3 subgoalWorldPosition, [NotNull] List<Vector3> fromChildren, Vector3 from, [NotNull] List<Vector3> toChildren)
	{
		// Validate inputs
		if (fromChildren.Count != toChildren.Count)
			throw new ArgumentException("fromChildren.Count != toChildren.Count");

		// Transform children to local space
		for (var i = 0; i < fromChildren.Count; i++)
		{
			// Subtracts in place, so the caller's lists hold the centered points after the call;
			// the two sets are centered on different points.
			fromChildren[i] -= subgoalWorldPosition;
		}
		for (var i = 0; i < toChildren.Count; i++)
		{
			toChildren[i] -= from;
		}

		return RotationBetween(fromChildren, toChildren);
	}

	public static Quaternion RotationBetween([NotNull] List<Vector3> from, [NotNull] List<Vector3> to)
    {
		if (from.Count != to.Count)
			throw new ArgumentException("from.Count != to.Count");

		// This also writes into to, so the target points' lengths are replaced by the source
		// lengths and only their directions affect the fit.
		ScaleFromTo(from, to);

		return OrthonormalMatrixToQuaternion(from, to);
    }

	private static Quaternion OrthonormalMatrixToQuaternion([NotNull] List<Vector3> a, [NotNull] List<Vector3> b)
	{
		var mfromrix = MatrixFromList(a);
		var mto = MatrixFromList(b);

		(double[,], double[], double[,]) svd =
			MatrixMath.SingularValueDecomposition(
				MatrixMath.Multiply(
					MatrixMath.Transpose(mfromrix),
					mto
				)
			);

		double[,] h = svd.Item1;
		double[,] mul = svd.Item3;
		double[,] final = h;
		var reflectMat = new double[3,3];
		reflectMat[0, 0] = 1;
		reflectMat[1, 1] = 1;
		// When the product of the factors has determinant -1 the last axis is flipped, so the
		// result is a rotation rather than a reflection.
		reflectMat[2, 2] = MatrixMath.Determinant(
			MatrixMath.Multiply(h, mul));
		double[,] t = MatrixMath.Multiply(
			MatrixMath.Multiply(final, reflectMat),
			mul
		);

		// Translate double[,] into a Quaternion
		var matrix = new Matrix4x4(
			new Vector4(
				(float)t[0, 0],
				(float)t[0, 1],
				(float)t[0, 2],
				0f
			),
			new Vector4((float)t[1, 0], (float)t[1, 1], (float)t[1, 2], 0f),
			new Vector4((float)t[2, 0], (float)t[2, 1], (float)t[2, 2], 0f),
			new Vector4(0f, 0f, 0f, 1f)
		);

		return matrix.rotation;
	}

	// Scale the target points so they have the same magnitude as the corresponding source points
	private static void ScaleFromTo([NotNull] List<Vector3> a, [NotNull] List<Vector3> b)
    {
		for (var i = 0; i < a.Count; i++)
		{
			b[i] *= a[i].magnitude / b[i].magnitude;
		}
	}

	[NotNull]
	private static double[,] MatrixFromList([NotNull] List<Vector3> a)
	{
		var b = new double[a.Count, 3];

		for (var i = 0; i < a.Count; i++)
		{
			b[i, 0] = a[i].x;
			b[i, 1] = a[i].y;
			b[i, 2] = a[i].z;
		}

		return b;
	}
}
