using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V35
{
	/// <summary>
	/// Defines a rotation (orientation) of something on the X, Y and Z axes.
	/// </summary>
	/// <remarks>
	/// <p>Conversion from Common coordinate (left handed):</p>
	/// <ul>
	///   <li>x = +Z</li>
	///   <li>y = -X</li>
	///   <li>z = -Y</li>
	/// </ul>
	/// <p>Conversion to Common coordinate (left handed):</p>
	/// <ul>
	///   <li>x = -Z</li>
	///   <li>y = -X</li>
	///   <li>z = +Y</li>
	/// </ul>
	/// </remarks>
	public sealed class RotationAnimation
	{
		/// <summary>
		/// X axis rotation.
		/// </summary>
		[NotNull] public AnimationCurve X { get; set; }

		/// <summary>
		/// Y axis rotation.
		/// </summary>
		[NotNull] public AnimationCurve Y { get; set; }

		/// <summary>
		/// Z axis rotation.
		/// </summary>
		[NotNull] public AnimationCurve Z { get; set; }

		/// <summary>
		/// W axis rotation.
		/// </summary>
		[NotNull] public AnimationCurve W { get; set; }

		/// <summary>
		/// Builds a V35 rotation from V34. All four component curves, X, Y, Z and W, are reused as
		/// they are, with no conversion between coordinate systems.
		/// </summary>
		[NotNull]
		public static RotationAnimation Upgrade([NotNull] V34.RotationAnimation old)
        {
			// Each component is kept on its own axis, so no remapping happens during the upgrade.
			return new RotationAnimation
            {
				X = old.X,
				Y = old.Y,
				Z = old.Z,
				W = old.W,
			};
        }
	}
}
