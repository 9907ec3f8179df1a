/*
 * Holds a validity flag and an array of rotations for one hand; Upgrade copies the flag and shares
 * the same Rotations array.
 */
using System;

using JetBrains.Annotations;

using UnityEngine;

namespace Brilemex.Serialization.V40 {
	[Serializable, PublicAPI]
	public sealed class IsohandPose {
		public bool         IsValid   { get; set; }
		[NotNull]
		public Quaternion[] Rotations { get; set; }

		[NotNull]
		public static IsohandPose Upgrade([NotNull] V39.IsohandPose old) =>
			new IsohandPose {IsValid = old.IsValid, Rotations = old.Rotations};
	}
}
