/*
 * Converts motion-capture landmark tracks to V33. MocapPoseAnimation.Upgrade casts the tracker
 * kind by number and rebuilds every landmark through LandmarkAnimation.Upgrade in array order.
 * Each landmark keeps its four V32 curve objects, and the landmark at index i stays at index i.
 */
using System;
using System.Linq;

#pragma warning disable 0612
#pragma warning disable 1591

namespace Brilemex.Serialization.V33
{
	/// <summary>
	/// Type is cast by numeric value, so BlazePose must stay 0 and AldatiaPose 1 to read V32 data
	/// correctly.
	/// </summary>
	public sealed class MocapPoseAnimation
	{
		public TypeDiscriminator Type { get; set; } = default;
		[JetBrains.Annotations.NotNull] public LandmarkAnimation[] LandmarksAnimation { get; set; } = default;

		/// <summary>
		/// A null LandmarksAnimation array makes Select throw ArgumentNullException; an empty one
		/// yields an empty V33 array.
		/// </summary>
		[JetBrains.Annotations.NotNull]
		public static MocapPoseAnimation Upgrade([JetBrains.Annotations.NotNull] global::Brilemex.Serialization.V32.MocapPoseAnimation old)
			=> new MocapPoseAnimation
			{
				Type = (TypeDiscriminator) old.Type,
				LandmarksAnimation = old.LandmarksAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
			};

		public enum TypeDiscriminator
		{
			BlazePose,
			AldatiaPose,
		}
	}

	public sealed class LandmarkAnimation
	{
		[JetBrains.Annotations.NotNull] public UnityEngine.AnimationCurve X { get; set; } = default;
		[JetBrains.Annotations.NotNull] public UnityEngine.AnimationCurve Y { get; set; } = default;
		[JetBrains.Annotations.NotNull] public UnityEngine.AnimationCurve Z { get; set; } = default;
		[JetBrains.Annotations.NotNull] public UnityEngine.AnimationCurve Visibility { get; set; } = default;

		[JetBrains.Annotations.NotNull]
		public static LandmarkAnimation Upgrade([JetBrains.Annotations.NotNull] global::Brilemex.Serialization.V32.LandmarkAnimation old)
			=> new LandmarkAnimation
			{
				X = old.X,
				Y = old.Y,
				Z = old.Z,
				Visibility = old.Visibility,
			};
	}
}
