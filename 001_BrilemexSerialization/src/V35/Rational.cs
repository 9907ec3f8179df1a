using System;

namespace Brilemex.Serialization.V35
{
  /// <summary>
  /// <c>Rational</c> represents a fraction of 2 <c>Int32</c>s. The primary intended purpose is to model video frame rate.
  /// See https://developer.apple.com/documentation/coremedia/cmtime?language=objc.
  /// </summary>
  public struct Rational
  {
    public int Numerator { get; set; }

    public int Denominator { get; set; }

    /// <summary>
    /// A zero denominator yields infinity or NaN here, and that flows into every conversion below.
    /// </summary>
    public double ToDouble() => (double)Numerator / Denominator;

    /// <summary>
    /// <para>
    /// Converts frame to time in seconds, based on the <see cref="Rational"/> of the underlying medium. The exact
    /// semantics depend on the type of medium. For a 24 fps video, the value returned for <c>frame == 24</c> will be
    /// <c>1</c>. The terms "frame" and "timecode" are deliberately ignored here, as both of those require additional
    /// context, which Unity's standard libraries lack.
    /// </para>
    /// <para>
    /// If the argument is <c>null</c>, the return value is <c>null</c>. The same goes for the other methods ending in
    /// <c>ToSeconds</c>.
    /// </para>
    /// </summary>
    public float? ToSeconds(int? frame) => frame == null ? (float?)null : ToSeconds(frame.GetValueOrDefault());

    /// <summary>
    /// See <see cref="ToSeconds(Nullable{int})"/> for more information.
    /// </summary>
    public float ToSeconds(int frame) => (float)(frame / ToDouble());

    /// <summary>
    /// Null passes through as null, matching the ToSeconds overloads.
    /// </summary>
    public int? FloorToFrames(double? time) => time == null ? (int?)null : FloorToFrames(time.GetValueOrDefault());

    /// <summary>
    /// <para>
    /// Converts time to integer frame, based on the <see cref="Rational"/> of the underlying medium.
    /// </para>
    /// <para>
    /// If the time corresponds to an exact frame, the value returned for all 3 overoads is the same for unambiguous
    /// frame rates, i.e. ones which are also unequivocally representable as a <see cref="Rational"/>. However, for
    /// times which fall in-between 2 frames, the result of converting to an integer via truncation
    /// (<see cref="FloorToFrames(double)"/>), rounding (<see cref="RoundToFrames(double)"/>), and ceiling
    /// (<see cref="CeilToFrames(double)"/>) may differ by one.
    /// </para>
    /// </summary>
    public int FloorToFrames(double time) => (int)Math.Floor(time * ToDouble());

    public int? RoundToFrames(double? time) => time == null ? (int?)null : RoundToFrames(time.GetValueOrDefault());

    /// <summary>See <see cref="FloorToFrames(double)"/> for more information.</summary>
    public int RoundToFrames(double time) => (int)Math.Round(time * ToDouble());

    public int? CeilToFrames(double? time) => time == null ? (int?)null : CeilToFrames(time.GetValueOrDefault());

    /// <summary>See <see cref="FloorToFrames(double)"/> for more information.</summary>
    public int CeilToFrames(double time) => (int)Math.Ceiling(time * ToDouble());

    // duplication could be avoided with T4 templating or source generators, but we're not in the target framework yet.
    public int? FloorToFrames(float? time) => time == null ? (int?)null : FloorToFrames(time.GetValueOrDefault());

    /// <summary>
    /// See <see cref="FloorToFrames(double)"/> for more information.
    /// </summary>
    public int FloorToFrames(float time) => (int)Math.Floor(time * ToDouble());

    public int? RoundToFrames(float? time) => time == null ? (int?)null : RoundToFrames(time.GetValueOrDefault());

    /// <summary>
    /// See <see cref="FloorToFrames(double)"/> for more information.
    /// </summary>
    public int RoundToFrames(float time) => (int)Math.Round(time * ToDouble());

    public int? CeilToFrames(float? time) => time == null ? (int?)null : CeilToFrames(time.GetValueOrDefault());

    /// <summary>
    /// See <see cref="FloorToFrames(double)"/> for more information.
    /// </summary>
    public int CeilToFrames(float time) => (int)Math.Ceiling(time * ToDouble());

    /// <summary>
    /// Approximates a double as a fraction by repeated reciprocals of the fractional part, giving
    /// up after 100 steps. Infinities map to ±1/0 and NaN maps to 0/0.
    /// </summary>
    public static Rational From(double value)
    {
      if (double.IsPositiveInfinity(value))
        return new Rational { Numerator = 1, Denominator = 0 };
      if (double.IsNegativeInfinity(value))
        return new Rational { Numerator = -1, Denominator = 0 };
      if (double.IsNaN(value))
        return new Rational { Numerator = 0, Denominator = 0 };

      // Keeps the original signed value, so the sign comes back through the numerator once it is
      // scaled by the denominator.
      double numerator = value;
      if (value < 0)
        value *= -1;

      // Example: 29.97 has fractional part 0.97. Its reciprocal is about 1.0309, so the
      // denominator grows by that factor and the loop continues on the new fractional part until
      // it is near an integer.
      double denominator = 1;
      double frac = value - Math.Truncate(value);
      int iter;
      for (iter = 0; !IsInteger(frac) && iter < 100; frac = value % 1, iter++)
      {
        value = 1 / frac;
        denominator *= value;
      }
      // Convert.ToInt32 rounds to the nearest integer and throws OverflowException when the scaled
      // value exceeds the Int32 range.
      numerator *= denominator;
      return new Rational { Numerator = Convert.ToInt32(numerator), Denominator = Convert.ToInt32(denominator) };
    }

    /// <summary>
    /// True when x lies within 1e-6 of a whole number on either side, so values such as 0.9999999
    /// count as integers.
    /// </summary>
    private static bool IsInteger(double x)
    {
      x = Math.Abs(x % 1);
      // using epsilons for upper and lower bound to allow for floating point truncation errors.
      return x < 1e-6 || x > 0.999999;
    }

    public static Rational Upgrade(V34.Rational old)
      => new Rational {
        Numerator = old.Numerator,
        Denominator = old.Denominator };
  }
}
