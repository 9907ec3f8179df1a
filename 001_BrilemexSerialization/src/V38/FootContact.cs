/*
 * Holds one time-stamped sample of four foot and toe float values, copied unchanged from the V37
 * shape.
 */
using System;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V38
{
	#region Data

	[Serializable]
	public sealed class FootContact
	{
		public float Time { get; set; }
		public float LeftFoot { get; set; }
		public float LeftToes { get; set; }
		public float RightFoot { get; set; }
		public float RightToes { get; set; }

		/// <summary>
		/// AnimationBundle.Upgrade maps each element of a non-null V37 FootContacts list through
		/// this method.
		/// </summary>
		public static FootContact Upgrade(V37.FootContact old) =>
			new FootContact
			{
				Time = old.Time , LeftFoot = old.LeftFoot , LeftToes = old.LeftToes , RightFoot = old.RightFoot , RightToes = old.RightToes ,
			};
	}

	#endregion
}
