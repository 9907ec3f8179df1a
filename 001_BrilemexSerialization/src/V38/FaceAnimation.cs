using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V38
{
	#region Data

	/// <summary>
	///     This encodes Unity's SkeletonMeshRenderer.GetBlendShapeWeight() numbers as arrays of floats. We want to
	///     limit the number of blend shapes that need to be modified per frame, but also have a way to standardize this
	///     animation data. The goal of this serializable data structure is to split the functionality that Unity does
	///     poorly at present into pieces that can be extremely efficient (e.g. modifying the blend shape while animating)
	///     and very simple for conforming blend shapes onto new hardware (e.g. mapping pixel 4 face capture curves to
	///     apple face capture curves).
	/// </summary>
	[Serializable]
	public sealed class FaceAnimation
	{
		/// <summary>
		///     Use the RemapBlendShape utility method to calculate the correct value from armature-specific blend shape values.
		///     Note that this is about interplaying with the *bone* and *muscle* curves, as opposed to interplaying with the
		///     *matrix blend shape* curves. Setting the Unity Armature blend shapes include 100 and -100 degreee eye movements.
		///     Use the InterplayLookJointsWithLookOAndLookR utility method to make these things work together at edit time.
		///     In the ModelAnimation class, these blend shapes will map 1:1 onto Unity's " AllMeshes" names.
		///     It is possible to robustly select *unified nomenclature* blend shapes with Unity's "AnyMesh" names so that we
		///     avoid
		///     indexing errors/specifying the shape index directly, but this function should do that under the hood for
		///     staggered
		///     bulk animation curve setting updates.
		///     AnyMesh means that you can specify a unified nomenclature that covers the equivalent for android and apple devices,
		///     while AllMesh means that you can specify each blend shape per mesh.
		/// </summary>
		[NotNull]
		public Dictionary<FaceBlendShape, AnimationCurve> BlendShapes { get; set; }

		/// <summary>
		/// Must be non-null, because Upgrade converts it with no check.
		/// </summary>
		[NotNull]
		public PoseAnimation HeadPose { get; set; }

		/// <summary>
		/// Must be non-null, because Upgrade converts it with no check.
		/// </summary>
		[NotNull]
		public PoseAnimation CameraPose { get; set; }

		/// <summary>
		/// Must be non-null, because it is upgraded directly, like RightEye.
		/// </summary>
		[NotNull]
		public RotationAnimation LeftEye { get; set; }

		[NotNull]
		public RotationAnimation RightEye { get; set; }

		[NotNull]
		public static FaceAnimation Upgrade([NotNull] V37.FaceAnimation old) =>
			new FaceAnimation
			{
				BlendShapes = old.BlendShapes.ToDictionary( k => (FaceBlendShape)k.Key , k => k.Value ) ,
				HeadPose = PoseAnimation.Upgrade( old.HeadPose ) ,
				CameraPose = PoseAnimation.Upgrade( old.CameraPose ) ,
				LeftEye = RotationAnimation.Upgrade( old.LeftEye ) ,
				RightEye = RotationAnimation.Upgrade( old.RightEye ) ,
			};
	}

	#endregion
}
