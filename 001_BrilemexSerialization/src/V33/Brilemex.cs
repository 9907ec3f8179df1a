/*
 * Moves a character model's settings from V32 to V33. Brilemex.Upgrade copies the scalar and
 * string fields and casts the model type enum by its number. It hands the nested eye and
 * blend-shape records to EyeRemapValues.Upgrade and RemappingBlendShapeApple.Upgrade, which each
 * build fresh V33 objects field by field. The remapping list is rebuilt in its original order,
 * while PoseOffsets keeps the very same dictionary instance as the V32 object.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#pragma warning disable 0612
#pragma warning disable 1591

namespace Brilemex.Serialization.V33
{
	public sealed class Brilemex
	{
		public int Id { get; set; } = default;
		public BrilemexModelType ModelType { get; set; } = default;
		[JetBrains.Annotations.NotNull] public string Path { get; set; } = default;
		[JetBrains.Annotations.NotNull] public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; } = default;
		[JetBrains.Annotations.NotNull] public EyeRemapValues LeftEyeRemapValues { get; set; } = default;
		[JetBrains.Annotations.NotNull] public EyeRemapValues RightEyeRemapValues { get; set; } = default;
		/// <summary>
		/// After Upgrade this dictionary is shared by reference with the V32 source, so changing an
		/// entry through either object changes it for both.
		/// </summary>
		[JetBrains.Annotations.NotNull] public Dictionary<HumanBodyBones, Vector3> PoseOffsets { get; set; } = default;
		public bool EnforceTPoseOnImport { get; set; } = default;
		[JetBrains.Annotations.NotNull] public string UserName { get; set; } = default;

		/// <summary>
		/// Every NotNull member of old must be set: a null remapping list makes Select throw
		/// ArgumentNullException, and a null eye record fails on its first field read inside
		/// EyeRemapValues.Upgrade. The ModelType cast keeps the number as is, so a V32 value with
		/// no matching V33 member passes through without any error.
		/// </summary>
		public static Brilemex Upgrade([JetBrains.Annotations.NotNull] global::Brilemex.Serialization.V32.Brilemex old)
			=> new Brilemex
			{
				Id = old.Id,
				ModelType = (BrilemexModelType) old.ModelType,
				Path = old.Path,
				AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping.Select(RemappingBlendShapeApple.Upgrade).ToList(),
				LeftEyeRemapValues = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
				RightEyeRemapValues = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
				PoseOffsets = old.PoseOffsets,
				EnforceTPoseOnImport = old.EnforceTPoseOnImport,
				UserName = old.UserName,
			};
	}

	public sealed class EyeRemapValues
	{
		public float MinVertical { get; set; } = default;
		public float MaxVertical { get; set; } = default;
		public float MinHorizontal { get; set; } = default;
		public float MaxHorizontal { get; set; } = default;

		[JetBrains.Annotations.NotNull]
		public static EyeRemapValues Upgrade([JetBrains.Annotations.NotNull] global::Brilemex.Serialization.V32.EyeRemapValues old)
			=> new EyeRemapValues
			{
				MinVertical = old.MinVertical,
				MaxVertical = old.MaxVertical,
				MinHorizontal = old.MinHorizontal,
				MaxHorizontal = old.MaxHorizontal,
			};
	}

	public sealed class RemappingBlendShapeApple
	{
		[JetBrains.Annotations.NotNull] public string AppleName { get; set; } = default;
		public float MinRemapping { get; set; } = default;
		public float MaxRemapping { get; set; } = default;

		[JetBrains.Annotations.NotNull]
		public static RemappingBlendShapeApple Upgrade(
			[JetBrains.Annotations.NotNull] global::Brilemex.Serialization.V32.RemappingBlendShapeApple old
		)
			=> new RemappingBlendShapeApple
			{
				AppleName = old.AppleName,
				MinRemapping = old.MinRemapping,
				MaxRemapping = old.MaxRemapping,
			};
	}
}
