/*
 * Maps face blend shapes to curves; Upgrade builds a new dictionary whose keys are cast to
 * FaceBlendShape by numeric value and whose curves are the V39 objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using UnityEngine;

namespace Brilemex.Serialization.V40 {
	[Serializable, PublicAPI]
	public sealed class LipSyncAnimation {
		[NotNull] public Dictionary<FaceBlendShape, AnimationCurve> BlendShapes { get; set; }

		[NotNull]
		public static LipSyncAnimation Upgrade([NotNull] V39.LipSyncAnimation old) =>
			new LipSyncAnimation {
				BlendShapes = old.BlendShapes.ToDictionary(k => (FaceBlendShape) k.Key,
					k => k.Value)
			};
	}
}
