using System;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V35
{
	/// <summary>
	/// Single sampled foot contact.
	/// </summary>
	public sealed class FootContact
	{
		/// <summary>
		/// Sample time in seconds.
		/// </summary>
		public float Time { get; set; }

		/// <summary>
		/// Left foot contact value (0..1).
		/// </summary>
		public float LeftFoot { get; set; }

		/// <summary>
		/// Left toes contact value (0..1).
		/// </summary>
		public float LeftToes { get; set; }

		/// <summary>
		/// Right foot contact value (0..1).
		/// </summary>
		public float RightFoot { get; set; }

		/// <summary>
		/// Right toes contact value (0..1).
		/// </summary>
		public float RightToes { get; set; }
	}
}
