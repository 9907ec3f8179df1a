/*
 * Computes the length sqrt(a² + b²) of two doubles without overflow or underflow in the squares,
 * while recovering the rounding error of the squaring. Finite inputs are taken as magnitudes and,
 * when their exponents are within 54 of each other, both may be rescaled by 2^600 through exact
 * edits of the exponent field. The larger is put first, each is split into high and low halves,
 * and the lost error is summed into a correction before the square root, which is then scaled
 * back. An infinity in either argument gives +infinity, even if the other is NaN; otherwise a
 * non-finite input gives NaN.
 */
using System.Runtime.CompilerServices;

namespace Brilemex
{
	public static class HypotMath
	{
		private const ulong ExponentMask = 0x7FF0_0000_0000_0000;

		private const int ExponentShift = 52;

		private const ushort ExponentBias = 1023;

		private const ushort ShiftedExponentMask = 2047;

		private const int SignificandLength = 53;

		private const int TrailingSignificandLength = 52;

		public static double Hypot(double a, double b)
		{
			double hypotenuse;
			if (double.IsFinite(a) && double.IsFinite(b))
			{
				double real = System.Math.Abs(a);
				double imaginary = System.Math.Abs(b);

				// A zero side makes the result exactly the other magnitude, so the bit handling
				// below never sees a zero.
				if (real == 0.0)
				{
					hypotenuse = imaginary;
				}
				else if (imaginary == 0.0)
				{
					hypotenuse = real;
				}
				else
				{
					ulong realBits = BitConverter_DoubleToUInt64Bits(real);
					ulong imaginaryBits = BitConverter_DoubleToUInt64Bits(imaginary);

					// This is the raw 11-bit biased exponent; it is 0 for subnormals.
					uint realExponent = (uint)((realBits >> ExponentShift) & ShiftedExponentMask);
					uint imaginaryExponent =
						(uint)((imaginaryBits >> ExponentShift) & ShiftedExponentMask);
					// The unsigned subtraction wraps, and the int cast recovers the sign:
					// exponents 1025 and 1030 give -5.
					int exponentDifference = (int) (realExponent - imaginaryExponent);

					double scale = 1.0;
					if (exponentDifference <= (SignificandLength + 1)
						&& exponentDifference >= (-SignificandLength - 1))
					{
						if (realExponent > ExponentBias + 500 ||
							imaginaryExponent > ExponentBias + 500)
						{
							// scale down by 2 ^ 600 to avoid overflow
							const double a_1 = 4.149515568880993E+180; // 2 ^ 600
							scale = a_1;
							const ulong c = 600UL << ExponentShift;
							// Editing the exponent field scales exactly, with no rounding.
							realBits -= c;
							imaginaryBits -= c;
						}
						else if (realExponent < ExponentBias - 500 ||
							imaginaryExponent < ExponentBias - 500)
						{
							// scale up by 2 ^ 600 to avoid underflow
							const double scale1 = 2.409919865102884E-181; // 2 ^ -600
							scale = scale1;
							const ulong c = 600UL << ExponentShift;
							realBits += c;
							imaginaryBits += c;
							// A subnormal has a zero exponent field and no implicit leading bit,
							// so the plain exponent addition does not scale it; an extra exponent
							// step and a floating-point correction renormalize it.
							if (realExponent == 0) // subnormal
							{
								realBits += 1UL << ExponentShift;
								real = BitConverter_UInt64BitsToDouble(realBits);
								real -= 9.232978617785736E-128;
								realBits = BitConverter_DoubleToUInt64Bits(real);
							}

							if (imaginaryExponent == 0) // subnormal
							{
								imaginaryBits += 1UL << ExponentShift;
								imaginary = BitConverter_UInt64BitsToDouble(imaginaryBits);
								imaginary -= 9.232978617785736E-128;
								imaginaryBits = BitConverter_DoubleToUInt64Bits(imaginary);
							}
						}

						real = BitConverter_UInt64BitsToDouble(realBits);
						imaginary = BitConverter_UInt64BitsToDouble(imaginaryBits);
						// The bits are swapped as well, so the high/low split below matches the
						// reordered values.
						if (real < imaginary)
						{
							double temp = imaginary;
							imaginary = real;
							real = temp;

							// Swap the bits
							ulong bitTemp = imaginaryBits;
							imaginaryBits = realBits;
							realBits = bitTemp;
						}

						// The mask clears the low 27 significand bits, so each high part has at
						// most 26 significant bits and its square is exact in double.
						double realHigh = BitConverter_UInt64BitsToDouble(realBits & 0xFFFF_FFFF_F800_0000);
						double imaginaryHigh = BitConverter_UInt64BitsToDouble(imaginaryBits & 0xFFFF_FFFF_F800_0000);
						double realLow = real - realHigh;
						double imaginaryLow = imaginary - imaginaryHigh;

						double real_square = real * real;
						double imag_square = imaginary * imaginary;
						double square_sum = real_square + imag_square;
						// This collects the rounding error of the sum, then the
						// exact-minus-rounded error of real².
						double square_diff = real_square - square_sum + imag_square;
						square_diff += realHigh * realHigh - real_square;
						square_diff += 2 * realHigh * realLow;
						square_diff += realLow * realLow;
						if (exponentDifference == 0)
						{
							square_diff += imaginaryHigh * imaginaryHigh - imag_square;
							square_diff += 2 * imaginaryHigh * imaginaryLow;
							square_diff += imaginaryLow * imaginaryLow;
						}

						// scale is 1.0 unless a rescale happened, in which case it undoes it.
						hypotenuse = System.Math.Sqrt(square_sum + square_diff) * scale;
					}
					else // the imaginary argument has virtually no effect on the result
					{
						hypotenuse = real + imaginary;
					}
				}
			}
			else if (double.IsInfinity(a) || double.IsInfinity(b))
			{
				hypotenuse = double.PositiveInfinity;
			}
			else
			{
				hypotenuse = double.NaN;
			}

			return hypotenuse;
		}

		/// <summary>
		/// These reinterpret the 64 bits without numeric conversion.
		/// </summary>
		private static ulong BitConverter_DoubleToUInt64Bits(double value)
		{
			double x = value;
			return Unsafe.As<double, ulong>(ref x);
		}

		private static double BitConverter_UInt64BitsToDouble(ulong value)
		{
			ulong x = value;
			return Unsafe.As<ulong, double>(ref x);
		}
	}
}
