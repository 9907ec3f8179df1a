using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V35
{
	/// <summary>
	/// Animation for LipSync.
	/// </summary>
	public sealed class LipSyncAnimation
	{
		/// <summary>
		/// ID of the LipSync animation.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Blend shapes.
		/// </summary>
		[NotNull] public List<(string, AnimationCurve)> BlendShapes { get; set; }
		
		/// <summary>
		/// Builds a V35 lip-sync animation from V34. The blend shape list is reused, so its order
		/// and its entries stay exactly as they were.
		/// </summary>
		[NotNull]
		public new static LipSyncAnimation Upgrade([NotNull] V34.LipSyncAnimation old)
		{
			// The list is shared, not copied, with the old object.
			return new LipSyncAnimation
            {
				Id = old.Id,
				BlendShapes = old.BlendShapes,
			};
		}
	}
}
