/*
 * Carries lip-sync blend-shape curves with an Id into V33; Upgrade creates a new wrapper but keeps
 * the V32 BlendShapes list instance, so both versions see the same entries.
 */
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 0612
#pragma warning disable 1591


namespace Brilemex.Serialization.V33
{
	public sealed class LipSyncAnimation
	{
		public int Id { get; set; } = default;
		[JetBrains.Annotations.NotNull] public List<(string, AnimationCurve)> BlendShapes { get; set; } = default;

		[JetBrains.Annotations.NotNull]
		public static LipSyncAnimation Upgrade([JetBrains.Annotations.NotNull] global::Brilemex.Serialization.V32.LipSyncAnimation old)
			=> new LipSyncAnimation
			{
				Id = old.Id,
				BlendShapes = old.BlendShapes,
			};
	}
}
