/*
 * Converts the upper-left 3×3 rotation block of a Matrix4x4 into a Quaternion. The branch is
 * chosen by the trace or the largest diagonal entry, so S comes from the largest quaternion
 * component and never divides by a near-zero value. For example, the identity has trace 3, S =
 * 0.5/2 = 0.25, giving (0, 0, 0, 1).
 */
using UnityEngine;

namespace Brilemex
{
	public static class MatrixExtensions
	{
		public static Quaternion ToQuaternion(this Matrix4x4 matrix)
		{
			float W = matrix.m00 + matrix.m11 + matrix.m22;
			if(W>0)
			{
				double S = 0.5 / System.Math.Sqrt(W + 1.0);
				return new Quaternion(
				(float)((matrix.m21 - matrix.m12) * S),
				(float)((matrix.m02 - matrix.m20) * S),
				(float)((matrix.m10 - matrix.m01) * S),
				(float)( 0.25 / S ) );
			}
			else if(matrix.m00 > matrix.m11 && matrix.m00 > matrix.m22)
			{
				// Here x dominates, S equals 4x, and the other three parts are divided by it.
				double S = 2.0 * System.Math.Sqrt(1.0 + matrix.m00 - matrix.m11 - matrix.m22);
				return new Quaternion(
				(float)(0.25 * S),
				(float)((matrix.m01 + matrix.m10) / S),
				(float)((matrix.m02 + matrix.m20) / S),
				(float)((matrix.m21 - matrix.m12) / S) );
			}
			else if(matrix.m11 > matrix.m22)
			{
				double S = 2.0 * System.Math.Sqrt(1.0 + matrix.m11 - matrix.m00 - matrix.m22);
				return new Quaternion(
				(float)((matrix.m01 + matrix.m10) / S),
				(float)(0.25 * S),
				(float)((matrix.m12 + matrix.m21) / S),
				(float)((matrix.m02 - matrix.m20) / S) );
			}
			else
			{
				double S = 2.0 * System.Math.Sqrt(1.0 + matrix.m22 - matrix.m00 - matrix.m11);
				return new Quaternion(
				(float)((matrix.m02 + matrix.m20) / S),
				(float)((matrix.m12 + matrix.m21) / S),
				(float)(0.25 * S),
				(float)((matrix.m10 - matrix.m01) / S) );
			}
		}
	}
}
