/*
 * Builds fixed blend shape tables once, when the type initializes, and stores one float weight per
 * shape. Shapes holds every enum value except NN_N_I, TD_T and SS_S. ExtraShapes keeps the Shapes
 * entries that GetMirror pairs, and BlendShapeWeights sizes its array from Count.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brilemex
{
	public static class BlendShapeTables
	{
		private static readonly IReadOnlyList<global::Brilemex.Serialization.FaceBlendShape> shapes =
			global::System.Linq.Enumerable.ToList<global::Brilemex.Serialization.FaceBlendShape>
			(
				global::System.Linq.Enumerable.Where
				(
					global::System.Linq.Enumerable.Cast<global::Brilemex.Serialization.FaceBlendShape>(global::System.Enum.GetValues(typeof (global::Brilemex.Serialization.FaceBlendShape))),
                    static x => x is not global::Brilemex.Serialization.FaceBlendShape.NN_N_I and not global::Brilemex.Serialization.FaceBlendShape.TD_T and not global::Brilemex.Serialization.FaceBlendShape.SS_S
                )
			);
		
		/// <summary>
		/// Reads Shapes, which depends on shapes already being set. Static fields initialize in
		/// textual order, so this field must stay below shapes.
		/// </summary>
		private static readonly int count = Shapes.Count;
		private static readonly IReadOnlyList<global::Brilemex.Serialization.FaceBlendShape> extraShapes =
			Shapes.Where
			(
				x => x.GetMirror().HasValue
			).ToList();
		
		public static global::System.Collections.Generic.IReadOnlyList<global::Brilemex.Serialization.FaceBlendShape> Shapes => shapes;
		public static int Count => count;
		public static IReadOnlyList<global::Brilemex.Serialization.FaceBlendShape> ExtraShapes => extraShapes;
	}
	
	public sealed class BlendShapeWeights
	{
		private readonly float[] values;

		public BlendShapeWeights() : this(new float[BlendShapeTables.Count]) {}

		private BlendShapeWeights(float[] blendShapes)
		{
			if (blendShapes.Length != BlendShapeTables.Count)
			{
				throw new ArgumentException(null, nameof(blendShapes));
			}
			
			values = blendShapes;
		}

		public int Count => Values.Length;
		
		public float this[global::Brilemex.Serialization.FaceBlendShape i]
		{
			// Uses the enum's underlying integer as the index, not its position in Shapes. An
			// integer outside 0 to Count-1 throws IndexOutOfRangeException.
			get => Values[(int) i];
			set => Values[(int) i] = value;
		}
		
		public float this[int i]
		{
			get => Values[i];
			set => Values[i] = value;
		}

		[JetBrains.Annotations.NotNull]
		private float[] Values => values;
	}
}
