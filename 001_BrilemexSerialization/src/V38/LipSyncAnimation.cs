using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V38
{
	#region Data

	/// <summary>
	///     LipSync animation is handled separately from FaceAnimation in order to to maximize the GPU throughput when
	///     modifying blend shapes.
	///     this written about in the FaceAnimation class as well.
	///     LipSync animation has to be permitted to modify and overwrite existing blend shapes in the main
	///     FaceAnimation class. So we have to pull out the overlapping blend shapes from LipSync
	///     and update each SkeletonMeshRenderer separately, overwriting the blend shape values we set
	///     in the main FaceAnimation . . . or in the speaking blend shape animation I am allowed to "turn off" blend
	///     shapes,
	///     as long as it is been tested and the about shapes are always listed in UpdateBlendShapesLipSync
	///     or UpdateBlendShapesFaceAR
	/// </summary>
	[Serializable]
	public sealed class LipSyncAnimation
	{
		/// <summary>
		/// Blend shape curves that may overwrite the same keys in FaceAnimation.BlendShapes.
		/// </summary>
		[NotNull]
		public Dictionary<FaceBlendShape, AnimationCurve> BlendShapes { get; set; }

		[NotNull]
		public static LipSyncAnimation Upgrade([NotNull] V37.LipSyncAnimation old) =>
			new LipSyncAnimation
			{
				BlendShapes = old.BlendShapes.ToDictionary( k => (FaceBlendShape)k.Key , k => k.Value ) ,
			};
	}

	#endregion
}
