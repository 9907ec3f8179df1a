/*
 * Holds a frame rate as a decimal value, and Upgrade copies it from V38 without conversion.
 */
using System;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V39
{
	#region Data

	[Serializable]
	public sealed class FrameRate
	{
		public decimal Rate { get; set; }

		[NotNull]
		public static FrameRate Upgrade(V38.FrameRate old) =>
			new FrameRate
			{
				Rate = old.Rate ,
			};
	}

	#endregion
}
