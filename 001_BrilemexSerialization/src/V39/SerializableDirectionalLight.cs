/*
 * Keeps a directional light's active flag and its position, rotation and scale.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V39
{
	#region Data

	[Serializable]
	public sealed class SerializableDirectionalLight
	{
		public bool Active { get; set; }
		public Vector3 Position { get; set; }
		public Quaternion Rotation { get; set; }
		public Vector3 Scale { get; set; }

		/// <summary>
		/// All four values copy straight across, and because the transform fields are structs
		/// nothing is shared with the old object.
		/// </summary>
		[NotNull]
		public static SerializableDirectionalLight Upgrade([NotNull] V38.SerializableDirectionalLight old) =>
			new SerializableDirectionalLight
			{
				Active = old.Active , Position = old.Position , Rotation = old.Rotation , Scale = old.Scale ,
			};
	}

	#endregion
}
