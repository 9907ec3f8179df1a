/*
 * Converts a V5 project graph into the V6 shape. SerializedProject.Upgrade walks each V5
 * collection and passes every element through the matching V6 type's static Upgrade, so each list
 * in the result is new and keeps the old order. Brilemexs and Props are filled from the V5
 * AnimatableBrilemexs and AnimatableProps lists. TriangulatedPoseAnimations starts empty, because
 * no V5 collection feeds it.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V6
{
	/// <summary>
	/// Root of a V6 project. Each collection is marked NotNull, and Upgrade assigns all of them, so
	/// a project built by Upgrade has no null lists.
	/// </summary>
	public sealed class SerializedProject
	{
		[NotNull]
		public List<HumanAnimation> HumanAnimations { get; set; }
		
		[NotNull]
		public List<FacialAnimation> FacialAnimations { get; set; }
		
		[NotNull]
		public List<LipSyncAnimation> LipSyncAnimations { get; set; }

		[NotNull]
		public List<AudioClipAnimation> AudioClipAnimations { get; set; }

		[NotNull]
		public List<TransformAnimation> TransformAnimations { get; set; }
		
		[NotNull]
		public List<TriangulatedPoseAnimation> TriangulatedPoseAnimations { get; set; }
		
		[NotNull]
		public List<VideoAnimation> VideoAnimations { get; set; }
		
		/// <summary>
		/// Carried over unchanged, so take numbering continues from the V5 value.
		/// </summary>
		public int NextAvailableTakeNumber { get; set; }
		
		[NotNull]
		public List<Brilemex> Brilemexs { get; set; }
		
		[NotNull]
		public List<Prop> Props { get; set; }
		
		[NotNull]
		public List<Take> Takes { get; set; }
		
		[NotNull]
		public Timeline Timeline {get;set;}

		/// <summary>
		/// Every V5 collection must be non-null, since Select on a null source throws
		/// ArgumentNullException. Lengths are kept: a V5 project with three takes yields three V6
		/// takes in the same positions.
		/// </summary>
		[NotNull]
		public static SerializedProject Upgrade([NotNull] V5.SerializedProject old)
		{
			// TriangulatedPoseAnimations gets a fresh empty list rather than an upgraded one, so
			// it is non-null even though nothing is copied into it.
			return new SerializedProject
			{
				HumanAnimations = old.HumanAnimations.Select(HumanAnimation.Upgrade).ToList(),
				FacialAnimations = old.FacialAnimations.Select(FacialAnimation.Upgrade).ToList(),
				LipSyncAnimations = old.LipSyncAnimations.Select(LipSyncAnimation.Upgrade).ToList(),
				AudioClipAnimations = old.AudioClipAnimations.Select(AudioClipAnimation.Upgrade).ToList(),
				TransformAnimations = old.TransformAnimations.Select(TransformAnimation.Upgrade).ToList(),
				TriangulatedPoseAnimations = new List<TriangulatedPoseAnimation>(),
				VideoAnimations = old.VideoAnimations.Select(VideoAnimation.Upgrade).ToList(),
				NextAvailableTakeNumber = old.NextAvailableTakeNumber,
				Brilemexs = old.AnimatableBrilemexs.Select(Brilemex.Upgrade).ToList(),
				Props = old.AnimatableProps.Select(Prop.Upgrade).ToList(),
				Takes = old.Takes.Select(Take.Upgrade).ToList(),
				Timeline = V6.Timeline.Upgrade(old.Timeline),
			};
		}
	}

	public sealed class Brilemex
	{
		public int Id { get; set; }
		
		[NotNull]
		public string Path { get; set; }

		/// <summary>
		/// Copies Id and Path as they are; the Path string is shared, which is harmless because
		/// strings are immutable.
		/// </summary>
		public static Brilemex Upgrade([NotNull] V5.Brilemex old)
		{
			return new Brilemex {Id = old.Id, Path = old.Path};
		}
	}

	public sealed class Prop
	{
		public int Id { get; set; }

		[NotNull]
		public string Path { get; set; }

		public static Prop Upgrade([NotNull] V5.Prop old)
		{
			return new Prop { Id = old.Id, Path = old.Path };
		}
	}
}
