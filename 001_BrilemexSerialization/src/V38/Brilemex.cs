using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V38
{
	#region Data

	/// <summary>
	///     A Brilemex is a loaded 3D model that we act as a brilemex/puppet master.
	/// </summary>
	[Serializable]
	public sealed class Brilemex
	{
		/// <summary>
		///     Internal ID that we use for takes and UI lookups.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		///     Is this an Android or iOS model? Perhaps other variants may be supported in the future.
		/// </summary>
		public BrilemexModelType ModelType { get; set; }

		/// <summary>
		///     What is the full file path to the .fbx model file itself.
		/// </summary>
		[NotNull]
		public string Path { get; set; }

		/// <summary>
		///     If ModelType is Android, then this property lets us remap Apple standard names to Unity blend shape names.
		/// </summary>
		[NotNull]
		public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }

		/// <summary>
		///     The min and max horizontal and vertical eye look joint values for the left eye in degrees.
		/// </summary>
		[NotNull]
		public EyeRemapValues LeftEyeRemapValues { get; set; }

		/// <summary>
		///     The min and max horizontal and vertical eye look joint values for the Right eye in degrees.
		/// </summary>
		[NotNull]
		public EyeRemapValues RightEyeRemapValues { get; set; }

		/// <summary>
		///     This is used to adjust the position of individual pose bones on model import. While this file format handles
		///     the local space values for the bones, this stores the offset so that we
		/// </summary>
		[NotNull]
		public Dictionary<HumanBodyBones, Vector3> PoseOffsets { get; set; }

		/// <summary>
		///     Sometimes, models are not imported as T poses, so we have a flag to allow the system to
		///     aggressively adjust the model to be in perfect T pose. This is especially an issue when importing
		///     3rd party models but is something we could test people's fbx against.
		/// </summary>
		public bool EnforceTPoseOnImport { get; set; }

		/// <summary>
		/// Copied from the old model without a check, so it must already be non-null there.
		/// </summary>
		[NotNull]
		public string UserName { get; set; }

		/// <summary>
		/// The enum casts keep the numeric value, so the enum members in both versions must have
		/// the same underlying numbers. PoseOffsets is the same dictionary instance as in the old
		/// object, not a copy.
		/// </summary>
		public static Brilemex Upgrade([NotNull] V37.Brilemex old) =>
			new Brilemex
			{
				Id = old.Id ,
				ModelType = (BrilemexModelType)old.ModelType ,
				Path = old.Path ,
				AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping.Select( RemappingBlendShapeApple.Upgrade ).ToList() ,
				LeftEyeRemapValues = EyeRemapValues.Upgrade( old.LeftEyeRemapValues ) ,
				RightEyeRemapValues = EyeRemapValues.Upgrade( old.RightEyeRemapValues ) ,
				PoseOffsets = old.PoseOffsets ,
				EnforceTPoseOnImport = old.EnforceTPoseOnImport ,
				UserName = old.UserName ,
			};
	}

	#endregion
}
