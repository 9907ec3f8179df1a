using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V35
{
	/// <summary>
	/// Contains the animation for a single landmark.
	/// </summary>
	public sealed class LandmarkAnimation
	{
		/// <summary>
		/// X axis coordinate for a single landmark throughout a take.
		/// </summary>
		[NotNull] public AnimationCurve X { get; set; }

		/// <summary>
		/// Y axis coordinate for a single landmark throughout a take.
		/// </summary>
		[NotNull] public AnimationCurve Y { get; set; }

		/// <summary>
		/// Z axis coordinate for a single landmark throughout a take.
		/// </summary>
		[NotNull] public AnimationCurve Z { get; set; }

		/// <summary>
		/// Visibility probability for landmarks, from 0 to 1.
		/// </summary>
		[NotNull] public AnimationCurve Visibility { get; set; }

		/// <summary>
		/// Builds a V35 landmark from V34. All four Unity curves, including Visibility, are shared
		/// by reference with the old landmark.
		/// </summary>
		[NotNull]
		public static LandmarkAnimation Upgrade([NotNull] V34.LandmarkAnimation old)
		{
			// Editing a curve after the upgrade also affects the old object.
			return new LandmarkAnimation
			{
				X = old.X,
				Y = old.Y,
				Z = old.Z,
				Visibility = old.Visibility,
			};
		}
	}
}
