using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V38
{
	#region Data

	/// <summary>
	///     This class represents the complete archetype for an animatable human model, including:
	///     1. Human descriptions for both bodies and fingers
	///     2. Blend Shape values
	///     3. LookO/LookR values.
	///     The animation data is collected from the source Take and can be applied to
	///     local poses during Brilemexs or merged animations during Takes. It is a self-documenting format
	///     that uses two very simple helper classes to make it easy to interpret without supporting documentation.
	/// </summary>
	[Serializable]
	public sealed class HumanAnimation
	{
		/// <summary>
		///     There are 95 curves that are obtained from Unity's Avatar's AnimationClip property.
		///     Note that this does not include finger muscles, which are stored in IsohandAnimation objects in the next
		///     two properties.
		/// </summary>
		[NotNull]
		public AnimationCurve[] Muscles { get; set; }

		/// <summary>
		///     The head and torso muscle groups might seem redundant since we are storing Muscles, but
		///     it will be important in the future for allowing us to unify body animations across
		///     2D and 3D and Sources, as d well as to allow for a streaming practice animation
		///     that shows the original actor performing a re-mapped pose.
		/// </summary>
		[NotNull]
		public PoseAnimation Body { get; set; }

		/// <summary>
		///     The knee and ankle muscles are not available in the standard Unity armature, but we can
		///     encode those as well.
		/// </summary>
		[NotNull]
		public PoseAnimation LeftFoot { get; set; }

		/// <summary>
		/// Must be non-null, like LeftFoot, because Upgrade calls PoseAnimation.Upgrade on it
		/// directly.
		/// </summary>
		[NotNull]
		public PoseAnimation RightFoot { get; set; }

		/// <summary>
		///     IK is also allowed for hands, which will help for unify and such.
		/// </summary>
		[NotNull]
		public PoseAnimation LeftHand { get; set; }

		/// <summary>
		/// Must be non-null, because it is upgraded with no check, just like LeftHand.
		/// </summary>
		[NotNull]
		public PoseAnimation RightHand { get; set; }

		[NotNull]
		public static HumanAnimation Upgrade([NotNull] V37.HumanAnimation old) =>
			new HumanAnimation
			{
				Muscles = old.Muscles , Body = PoseAnimation.Upgrade( old.Body ) , LeftFoot = PoseAnimation.Upgrade( old.LeftFoot ) ,
				RightFoot = PoseAnimation.Upgrade( old.RightFoot ) , LeftHand = PoseAnimation.Upgrade( old.LeftHand ) ,
				RightHand = PoseAnimation.Upgrade( old.RightHand ) ,
			};
	}

	#endregion
}
