// Stand-in for TriLib (TriLibCore.Interfaces): the loaded model's nodes and animations.
using System.Collections.Generic;
using UnityEngine;

namespace TriLibCore.Interfaces
{
	/// <summary>A node of the loaded model.</summary>
	public interface IModel
	{
		string Name { get; }
	}

	public interface IRootModel : IModel
	{
		IList<IAnimation> AllAnimations { get; }
	}

	public interface IAnimation
	{
		string Name { get; }
		float FrameRate { get; }
		IList<IAnimationCurveBinding> AnimationCurveBindings { get; }
	}

	/// <summary>The curves that animate one node.</summary>
	public interface IAnimationCurveBinding
	{
		IModel Model { get; }
		IList<IAnimationCurve> AnimationCurves { get; }
	}

	/// <summary>One animated property ("localPosition.x", "localRotation.w", "localScale.z", "blendShape.name").</summary>
	public interface IAnimationCurve
	{
		string Property { get; }
		AnimationCurve AnimationCurve { get; }
	}
}
