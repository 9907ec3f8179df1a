/*
 * Holds lip sync curves per FaceBlendShape. Upgrade rebuilds the dictionary, casting each key by
 * number; ToDictionary throws if two entries end up with the same key.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization {
	public sealed class LipSyncAnimation {
		[NotNull] public Dictionary<FaceBlendShape, AnimationCurve> BlendShapes { get; set; }

		[NotNull]
		public static LipSyncAnimation Upgrade([NotNull] V46.LipSyncAnimation old) {
			return new LipSyncAnimation {
				BlendShapes = old.BlendShapes.ToDictionary(k => (FaceBlendShape) k.Key, k => k.Value)
			};
		}
	}
}
