/*
 * Holds one time sample of left and right foot and toe values; Upgrade copies the five floats
 * unchanged.
 */
using System;

using JetBrains.Annotations;

namespace Brilemex.Serialization.V40 {
	[Serializable, PublicAPI]
	public sealed class FootContact {
		public float LeftFoot  { get; set; }
		public float LeftToes  { get; set; }
		public float RightFoot { get; set; }
		public float RightToes { get; set; }
		public float Time      { get; set; }

		/// <summary>
		/// Callers pass a non-null object, since every field is read from it.
		/// </summary>
		public static FootContact Upgrade(V39.FootContact old) =>
			new FootContact {
				Time = old.Time, LeftFoot = old.LeftFoot, LeftToes = old.LeftToes, RightFoot = old.RightFoot,
				RightToes = old.RightToes
			};
	}
}
