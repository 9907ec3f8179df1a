using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V35
{
	/// <summary>
	/// A set of salient poses of one type.
	/// </summary>
	public sealed class SalientAnimation
	{
		/// <summary>
		/// Cast by its numeric value from V34, so the enum order must match.
		/// </summary>
		public SalientAnimationType Type { get; set; }
		/// <summary>
		/// Upgraded in order into a new list.
		/// </summary>
		[NotNull] public List<SalientPose> Poses { get; set; }

		/// <summary>
		/// Builds a V35 salient animation from V34.
		/// </summary>
		public static SalientAnimation Upgrade([NotNull] V34.SalientAnimation old)
        {
			// Poses are upgraded one by one. An empty list stays empty.
			return new SalientAnimation
            {
				Type = (SalientAnimationType)old.Type,
				Poses = old.Poses.Select(SalientPose.Upgrade).ToList(),
			};
        }
	}
	
	/// <summary>
	/// Single current salient pose.
	/// </summary>
	public sealed class SalientPose
	{
		/// <summary>
		/// Cast by its numeric value from V34 KeyType.
		/// </summary>
		public KeyType Type { get; set; }
		/// <summary>
		/// NOTE: Decode with <see cref="AnimationSystemTextJsonDecoder"/>, mind special encoding
		/// for integer properties.
		/// </summary>
		public int Frame { get; set; }

		/// <summary>
		/// Builds a V35 salient pose, copying the frame without re-encoding it.
		/// </summary>
		public static SalientPose Upgrade([NotNull] V34.SalientPose old)
		{
			// Type and Frame carry over without any checks.
			return new SalientPose
            {
				Type = (KeyType)old.Type,
				Frame = old.Frame,
			};
        }
	}
}
