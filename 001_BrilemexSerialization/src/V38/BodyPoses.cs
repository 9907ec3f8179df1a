/*
 * Stores body poses as frame-numbered Vector4 arrays, together with the frame rate they belong to.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V38
{
	#region Data

	[Serializable]
	public sealed class BodyPoses
	{
		[NotNull]
		public FrameRate FrameRate { get; set; }

		[NotNull]
		public List<(int frame, Vector4[] pose)> Poses { get; set; }

		/// <summary>
		/// Only the frame rate is converted, and the V37 pose list object itself is reused rather
		/// than copied.
		/// </summary>
		[CanBeNull]
		public static BodyPoses Upgrade([NotNull] V37.BodyPoses old) =>
			new BodyPoses
			{
				FrameRate = FrameRate.Upgrade( old.FrameRate ) ,
				Poses = old.Poses ,
			};
	}

	#endregion
}
