/*
 * Stores per-frame body poses with their frame rate; Upgrade converts the frame rate but reuses
 * the V39 Poses list itself, so edits to one show in the other.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using UnityEngine;

namespace Brilemex.Serialization.V40 {
	[Serializable, PublicAPI]
	public sealed class BodyPoses {
		[NotNull] public FrameRate      FrameRate { get; set; }
		[NotNull] public List<(int Frame, Vector4[] Pose)> Poses     { get; set; }

		[CanBeNull]
		public static BodyPoses Upgrade([NotNull] V39.BodyPoses old) =>
			new BodyPoses {
				FrameRate = V40.FrameRate.Upgrade(old.FrameRate), Poses = old.Poses
			};
	}
}
