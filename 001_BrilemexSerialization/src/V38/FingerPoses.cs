/*
 * Stores a left and a right IsohandPose for each frame number, together with the frame rate they
 * belong to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V38
{
	#region Data

	[Serializable]
	public sealed class FingerPoses
	{
		[NotNull]
		public FrameRate FrameRate { get; set; }

		[NotNull]
		public List<(int frame, IsohandPose left, IsohandPose right)> Poses { get; set; }

		/// <summary>
		/// Unlike BodyPoses, each tuple is rebuilt: the frame number is kept and both hands go
		/// through IsohandPose.Upgrade, which yields a new list.
		/// </summary>
		[NotNull]
		public static FingerPoses Upgrade([NotNull] V37.FingerPoses old) =>
			new FingerPoses
			{
				FrameRate = FrameRate.Upgrade( old.FrameRate ) ,
				Poses = old.Poses.Select( p => (p.Item1 , IsohandPose.Upgrade( p.Item2 ) , IsohandPose.Upgrade( p.Item3 )) ).ToList() ,
			};
	}

	#endregion
}
