using System;

namespace Brilemex
{
	public static class MatrixMath
	{
		/// <summary>
		/// Product of the LU diagonal times the row-swap sign; throws rather than returning 0 for a
		/// singular or near-singular matrix.
		/// </summary>
		public static double Determinant(double[,] matrix)
		{
			int[] piv;
			int sign;
			// Decompose returns null when a pivot is below 1e-20.
			double[,] myluDecomp = Decompose(matrix, out piv, out sign);
			if (myluDecomp == null)
			{
				throw new Exception("Unable to compute MatrixDeterminant");
			}

			double result = sign;
			for (int i = 0; i < myluDecomp.GetLength(0); ++i)
			{
				result *= myluDecomp[i, i];
			}
			return result;
		}

		/// <summary>
		/// Partial pivoting: each column takes the row with the largest absolute value as pivot to
		/// limit rounding error. Every pivot swap flips sign.
		/// </summary>
		private static double[,] Decompose(double[,] matrix, out int[] permutation, out int sign)
		{
			// Lower Upper Decomposition
			// assumes matrix is square
			// https://en.wikipedia.org/wiki/LU_decomposition
			// Doolittle's method. Makes 1s on the diagonal of lower.
			int n = matrix.GetLength(0); // (n x n)
			int nCols = matrix.GetLength(1);
			double[,] luResult = Duplicate(matrix); // make a copy of input matrix

			// make and initialize a permutation vector
			permutation = new int[n];
			for (int i = 0; i < n; ++i)
			{
				permutation[i] = i;
			}

			// determinant sign is +1 if number of pivotings is even, -1 otherwise
			sign = 1;
			// Stops at n - 1, so the last diagonal entry is never checked against the pivot
			// threshold.
			for (int j = 0; j < n - 1; ++j) // each column
			{
				double colMax = Math.Abs(luResult[j, j]); //  largest val in col j
				int pRow = j;
				for (int i = j + 1; i < n; ++i)
				{
					if (Math.Abs(luResult[i, j]) > colMax)
					{
						colMax = Math.Abs(luResult[i, j]);
						pRow = i;
					}
				}

				if (pRow != j) // if largest value not on pivot, swap rows
				{
					double[] rowPtr = new double[luResult.GetLength(1)];
					for (int i = 0; i < luResult.GetLength(1); ++i)
					{
						rowPtr[i] = luResult[pRow, i];
					}

					for (int i = 0; i < luResult.GetLength(1); ++i)
					{
						luResult[pRow, i] = luResult[j, i];
					}

					for (int i = 0; i < luResult.GetLength(1); ++i)
					{
						luResult[j, i] = rowPtr[i];
					}

					int tmp = permutation[pRow]; // and swap perm info
					permutation[pRow] = permutation[j];
					permutation[j] = tmp;

					sign = -sign; // adjust the row-swap / determinant sign info
				}

				if (Math.Abs(luResult[j, j]) < 0.00000000000000000001)
				{
					return null;
				} // if diagonal after swap is zero, can't do division

				for (int i = j + 1; i < n; ++i)
				{
					// The multiplier is stored in place below the diagonal, so lower and upper
					// share one array.
					luResult[i, j] /= luResult[j, j];
					for (int k = j + 1; k < n; ++k)
					{
						luResult[i, k] -= luResult[i, j] * luResult[j, k];
					}
				}
			} // main j column loop

			return luResult;
		} // matDecompose

		private static double[,] Duplicate(double[,] matrix)
		{
			// helper for decomposition func above
			// just a simple 2D copy
			double[,] result = new double[matrix.GetLength(0), matrix.GetLength(1)];
			for (int i = 0; i < matrix.GetLength(0); ++i)
			{
				for (int j = 0; j < matrix.GetLength(1); ++j)
				{
					result[i, j] = matrix[i, j];
				}
			}

			return result;
		} // MatDuplicate

		public static double[,] Multiply(double[,] a, double[,] b)
		{
			// A fresh zeroed array is passed because MultiplyInto accumulates with +=.
			return MultiplyInto(a, b, new double[a.GetLength(0), b.GetLength(1)]);
		}

		/// <summary>
		/// Adds a*b onto result rather than overwriting it; callers reusing a buffer must clear it
		/// first. Requires a's column count to equal b's row count.
		/// </summary>
		public static double[,] MultiplyInto(double[,] a, double[,] b, double[,] result)
		{
			int aRows = a.GetLength(0); 
			int aCols = a.GetLength(1);
			int bCols = b.GetLength(1);
			for (int i = 0; i < aRows; ++i) // each row of a
			{
				for (int j = 0; j < bCols; ++j) // each col of b
				{
					for (int k = 0; k < aCols; ++k)
					{
						result[i, j] += a[i, k] * b[k, j];
					}
				}
			}

			return result;
		}

		/// <summary>
		/// One-sided Jacobi SVD: columns are rotated pairwise until all are mutually orthogonal,
		/// then their norms are the singular values. Returns s in descending order, U as rows x
		/// rows and v with singular vectors stored as rows.
		/// </summary>
		public static (double[,] u, double[] s, double[,] v) SingularValueDecomposition(double[,] a)
		{
			// https://en.wikipedia.org/wiki/Singular_value_decomposition
			int rows = a.GetLength(0);
			int cols = a.GetLength(1);
			if (rows == 0 || cols == 0)
			{
				throw new ArgumentException("Matrix must not be empty.", nameof(a));
			}

			// Wide matrices are handled by decomposing the transpose, since the method below needs
			// rows >= cols.
			if (rows < cols)
			{
				var (uhat, shat, vhat) = SingularValueDecomposition(Transpose(a));
				return (Transpose(vhat), shat, Transpose(uhat));
			}

			const double tolerance = 1E-15;
			double[,] clone = (double[,])a.Clone();
			double[,] v = Identity(cols);

			// Capped at 60 sweeps; if convergence is not reached the current rotations are used as
			// they stand.
			for (int counter = 0; counter < 60; ++counter)
			{
				bool isConvergent = false;
				for (int p = 0; p < cols - 1; ++p)
				{
					for (int q = p + 1; q < cols; ++q)
					{
						// Use givens rotation to calculate p and q
						double alpha = 0;
						double beta = 0;
						double gamma = 0;
						for (int i = 0; i < rows; ++i)
						{
							alpha += clone[i, p] * clone[i, p];
							beta += clone[i, q] * clone[i, q];
							gamma += clone[i, p] * clone[i, q];
						}

						// Columns are treated as already orthogonal when their cosine is below
						// 1e-15.
						if (Math.Abs(gamma) <= tolerance * Math.Sqrt(alpha * beta))
						{
							continue;
						} // AP and AQ are approximately orthogonal 

						// Catches the case where alpha or beta is zero and the relative test above
						// cannot fire.
						if (gamma == 0)
						{
							continue;
						}

						isConvergent = true; // not yet converged

						double zeta = (beta - alpha) / (2.0 * gamma);
						double t = Math.Sign(zeta) / (Math.Abs(zeta) + Math.Sqrt(1.0 + zeta * zeta)); // t is tangent
						// Math.Sign(0) is 0, which would give t = 0 and no rotation, so equal
						// norms need t = 1, a 45 degree turn.
						if (zeta == 0.0)
						{
							t = 1.0;
						}

						double c = 1.0 / Math.Sqrt(1.0 + t * t); // cos
						double sineOfMinusTheta = c * t;

						// The same rotation is applied to v so that a times v keeps equal to the
						// rotated columns.
						for (int i = 0; i < rows; ++i)
						{
							// Apply Givens Rotation for rows
							double newA_iP = c * clone[i, p] - sineOfMinusTheta * clone[i, q];
							double newA_iQ = sineOfMinusTheta * clone[i, p] + c * clone[i, q];
							clone[i, p] = newA_iP;
							clone[i, q] = newA_iQ;
						}

						for (int i = 0; i < cols; ++i)
						{
							// Apply Givens Rotation for cols
							double newV_iP = c * v[i, p] - sineOfMinusTheta * v[i, q];
							double newV_iQ = sineOfMinusTheta * v[i, p] + c * v[i, q];
							v[i, p] = newV_iP;
							v[i, q] = newV_iQ;
						}
					} // q
				} // p

				if (!isConvergent)
				{
					break; // sufficient quadrants have converged
				}
			} // counter

			double[] sigma = new double[cols];

			// u = clone
			for (int i = 0; i < cols; ++i) // each col
			{
				double sum = 0;
				for (int j = 0; j < rows; ++j) // each row
				{
					sum += clone[j, i] * clone[j, i];
				}

				sigma[i] = Math.Sqrt(sum);
			}

			int[] indices = new int[cols]; // indices to singular values
			for (int i = 0; i < cols; ++i)
			{
				indices[i] = i;
			}

			Array.Sort(indices, (x, y) => // sort descending largest first
			{
				return sigma[y].CompareTo(sigma[x]);
			});

			double[,] resultU = new double[rows, rows];
			bool[] isUjCreated = new bool[rows]; // cols of u created from clone
			double[,] resultV = new double[cols, cols];
			double[] resultSigma = new double[cols];

			double sigmaMax = sigma[indices[0]];
			for (int j = 0; j < cols; ++j) // write sigma and res_v using col order from indices array
			{
				int idx = indices[j];
				resultSigma[j] = sigma[idx];
				for (int i = 0; i < cols; ++i)
				{
					resultV[j, i] = v[i, idx];
				}

				// Columns whose norm is at most 1e-13 times the largest are left empty in U and
				// filled below with an orthonormal basis completion.
				if (sigma[idx] <= sigmaMax * 1.0E-13 || sigma[idx] <= 0.0)
				{
					continue; // almost 0, skip
				}

				for (int i = 0; i < rows; ++i)
				{
					resultU[i, j] = clone[i, idx] / sigma[idx];
				}

				isUjCreated[j] = true;
			}

			// Finish building orthogonal U matrix without size constraints
			for (int p = 0; p < rows; ++p)
			{
				if (isUjCreated[p])
				{
					continue; // already completed
				}

				// Gram-Schmidt on unit vectors e_k: the first one that keeps a norm of at least
				// 1e-6 after removing the finished columns becomes the new column.
				for (int k = 0; k < rows; ++k)
				{
					double[] ek = new double[rows];
					ek[k] = 1.0;
					for (int i = 0; i < rows; ++i)
					{
						if (!isUjCreated[i])
						{
							continue; // blank column
						}

						double innerProduct = 0.0;
						for (int j = 0; j < rows; ++j)
						{
							innerProduct += ek[j] * resultU[j, i];
						}

						for (int j = 0; j < rows; ++j)
						{
							ek[j] -= innerProduct * resultU[j, i]; // project ek on all complete cols in U
						}
					}

					double result = 0.0; // make sure new u is a unit vector
					for (int i = 0; i < rows; ++i)
					{
						result += ek[i] * ek[i];
					}

					result = Math.Sqrt(result);
					if (result < 0.000001)
					{
						continue;
					}

					for (int i = 0; i < rows; ++i)
					{
						resultU[i, p] = ek[i] / result;
					}

					isUjCreated[p] = true;
					break; // fill in one col at a time
				} // k
			} // p

			return (resultU, resultSigma, resultV);
		} // matSvd

		private static double[,] Identity(int size)
		{
			double[,] result = new double[size, size];
			for (int i = 0; i < size; ++i)
			{
				result[i, i] = 1.0;
			}

			return result;
		}

		public static double[,] Transpose(double[,] a)
		{
			double[,] result = new double[a.GetLength(1), a.GetLength(0)];
			TransposeInto(a, result);
			return result;
		} // MatTranspose

		/// <summary>
		/// result must already be a.GetLength(1) x a.GetLength(0).
		/// </summary>
		public static void TransposeInto(double[,] a, double[,] result)
		{//reuse existing instance
			for (int i = 0; i < a.GetLength(0); ++i)
			{
				for (int j = 0; j < a.GetLength(1); ++j)
				{
					result[j, i] = a[i, j];
				}
			}
		} // MatTranspose
	}
}
