/*
 * Holds five lens distortion coefficients as a value type. They can be read and written by
 * position, compared by value, and converted to and from the DistortionCoefficients class. The
 * positional order is K1, K2, P1, P2, K3. The list constructor, the indexer and the five-argument
 * constructor all use this order, so K3 comes last even though it is declared third.
 */
namespace Brilemex
{
    using System;
    using System.Collections.Generic;
    using JetBrains.Annotations;
    using global::Brilemex.Serialization;

    public struct DistortionState : IEquatable<DistortionState>
    {
        public double K1 { get; set; }

        public double K2 { get; set; }

        public double K3 { get; set; }

        public double P1 { get; set; }

        public double P2 { get; set; }

        /// <summary>
        /// Parameter order puts k3 last to match the indexer's positions, not the order the
        /// properties are declared in.
        /// </summary>
        public DistortionState(double k1, double k2, double p1, double p2, double k3)
        {
            this.K1 = k1;
            this.K2 = k2;
            this.P1 = p1;
            this.P2 = p2;
            this.K3 = k3;
        }

        /// <summary>
        /// Reads the first five entries in K1, K2, P1, P2, K3 order; any entries after index 4 are
        /// ignored.
        /// </summary>
        public DistortionState(IReadOnlyList<double> values)
        {
            this.K1 = values[0];
            this.K2 = values[1];
            this.P1 = values[2];
            this.P2 = values[3];
            this.K3 = values[4];
        }

        /// <summary>
        /// Fixed at 5 so callers can loop from 0 to Count - 1 over the indexer.
        /// </summary>
        public int Count
            => 5;

        /// <summary>
        /// Index 2 is P1 and index 4 is K3, so state[4] = 0.1 sets K3; any index outside 0..4
        /// throws ArgumentOutOfRangeException on both get and set.
        /// </summary>
        public double this[int index]
        {
            get => index switch
            {
                0 => K1,
                1 => K2,
                2 => P1,
                3 => P2,
                4 => K3,

                _ => throw new ArgumentOutOfRangeException(nameof(index), index, null)
            };
            set
            {
                switch (index)
                {
                    case 0:
                        K1 = value;
                        return;
                    case 1:
                        K2 = value;
                        return;
                    case 2:
                        P1 = value;
                        return;
                    case 3:
                        P2 = value;
                        return;
                    case 4:
                        K3 = value;
                        return;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(index), index, null);
                }
            }
        }

        /// <summary>
        /// Copies each coefficient by name; the argument is marked NotNull and is dereferenced
        /// without a check.
        /// </summary>
        public static DistortionState FromCoefficients([NotNull] DistortionCoefficients coefficients)
            => new DistortionState(
                coefficients.K1,
                coefficients.K2,
                coefficients.P1,
                coefficients.P2,
                coefficients.K3);

        public static bool operator ==(DistortionState left, DistortionState right) => left.Equals(right);

        public static bool operator !=(DistortionState left, DistortionState right) => !left.Equals(right);

        /// <summary>
        /// Uses double.Equals rather than ==, so two states holding NaN in the same field compare
        /// equal here.
        /// </summary>
        public bool Equals(DistortionState other)
            => K1.Equals(other.K1)
            && K2.Equals(other.K2)
            && P1.Equals(other.P1)
            && P2.Equals(other.P2)
            && K3.Equals(other.K3);

        public override bool Equals(object obj)
            => obj is DistortionState other && Equals(other);

        /// <summary>
        /// Mixes the field hashes with multiply-by-397 and xor in the same field order as Equals,
        /// so states that are equal under Equals hash the same.
        /// </summary>
        public override int GetHashCode()
            => ((((((K1.GetHashCode() * 397) ^ K2.GetHashCode()) * 397) ^ P1.GetHashCode()) * 397) ^ P2.GetHashCode()) * 397 ^ K3.GetHashCode();

        /// <summary>
        /// Builds a new DistortionCoefficients object on each call, so later edits to it do not
        /// flow back into this struct.
        /// </summary>
        public DistortionCoefficients ToCoefficients()
            => new DistortionCoefficients
            {
                K1 = K1,
                K2 = K2,
                P1 = P1,
                P2 = P2,
                K3 = K3
            };

        /// <summary>
        /// Doubled braces in the interpolated strings emit literal braces, giving output such as
        /// {K1: 0.1, K2: 0, P1: 0, P2: 0, K3: 0}.
        /// </summary>
        public override string ToString()
            => $"{{{nameof(K1)}: {K1}, {nameof(K2)}: {K2}, " +
               $"{nameof(P1)}: {P1}, {nameof(P2)}: {P2}, " +
               $"{nameof(K3)}: {K3}}}";
    }
}
