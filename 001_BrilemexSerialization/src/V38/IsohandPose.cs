using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V38
{
	#region Data

	/// <summary>
	///     This is a hand pose that has no left or right hand semantic information. This means that it can be directly
	///     re-targeted onto either left or right hand bone sets. That is this doesn't store left joint or right joint
	///     bone transforms, but can be fitted to either of such sets.
	/// </summary>
	[Serializable]
	public sealed class IsohandPose
	{
		/// <summary>
		///     This is sometimes false if computer vision did not complete. In this case, we need to blend it out with
		///     IK or FK bone transforms.
		/// </summary>
		public bool IsValid { get; set; }

		/// <summary>
		///     This stores an array of 21 joint rotations.
		///     Wrist
		///     Thumb0 (CMC)
		///     Thumb1 (MCP)
		///     Thumb2 (IP)
		///     Thumb3
		///     IndexFinger0 (PIP)
		///     IndexFinger1 (DIP)
		///     IndexFinger2
		///     MiddleFinger0 (PIP)
		///     MiddleFinger1 (DIP)
		///     MiddleFinger2
		///     RingFinger0 (PIP)
		///     RingFinger1 (DIP)
		///     RingFinger2
		///     PinkyFinger0 (PIP)
		///     PinkyFinger1 (DIP)
		///     PinkyFinger2
		/// </summary>
		[NotNull]
		public Quaternion[] Rotations { get; set; }

		/// <summary>
		/// The Rotations array is the same instance as in the old object, so its length and joint
		/// order carry over as they are. Editing one version's array also changes the other.
		/// </summary>
		[NotNull]
		public static IsohandPose Upgrade([NotNull] V37.IsohandPose old) =>
			new IsohandPose
			{
				IsValid = old.IsValid ,
				Rotations = old.Rotations ,
			};
	}

	#endregion
}
