/*
 * A hand pose as rotations with a validity flag; Upgrade copies the flag and assigns the V46
 * rotation array directly, without checking its length.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization {
	public sealed class IsohandPose {
		public bool        IsValid   { get; set; }
		[NotNull] public Quaternion[] Rotations { get; set; }

		[NotNull]
		public static IsohandPose Upgrade([NotNull] V46.IsohandPose old) {
			return new IsohandPose {
				IsValid   = old.IsValid,
				Rotations = old.Rotations
			};
		}
	}
}
