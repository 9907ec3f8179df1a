/*
 * Pairs a face blend shape with min and max remapping values, and Brilemex keeps a list of these.
 */
using System;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V38
{
	#region Data

	[Serializable]
	public sealed class RemappingBlendShapeApple
	{
		public FaceBlendShape AppleName { get; set; }
		public float MinRemapping { get; set; }
		public float MaxRemapping { get; set; }

		/// <summary>
		/// The V37 name becomes a FaceBlendShape through a numeric cast, so it relies on both enums
		/// sharing underlying values.
		/// </summary>
		[NotNull]
		public static RemappingBlendShapeApple Upgrade([NotNull] V37.RemappingBlendShapeApple old) =>
			new RemappingBlendShapeApple
			{
				AppleName = (FaceBlendShape)old.AppleName ,
				MinRemapping = old.MinRemapping , MaxRemapping = old.MaxRemapping ,
			};
	}

	#endregion
}
