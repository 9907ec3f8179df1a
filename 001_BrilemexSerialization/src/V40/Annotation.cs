/*
 * Pairs a message with a frame number and groups of 2D points; Upgrade copies the values, so the
 * new object shares the same Lines array as the V39 one.
 */
using System;

using JetBrains.Annotations;

using UnityEngine;

namespace Brilemex.Serialization.V40 {
	[Serializable, PublicAPI]
	public sealed class Annotation {
		public int       Frame { get; set; }
		[NotNull] public Vector2[][] Lines   { get; set; }
		[NotNull] public string    Message {
			get; set;
		}

		[NotNull]
		public static Annotation Upgrade([NotNull] V39.Annotation old) =>
			new Annotation {
				Frame = old.Frame, Message = old.Message, Lines = old.Lines
			};
	}
}
