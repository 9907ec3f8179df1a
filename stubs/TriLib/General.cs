// Stand-in for TriLib (TriLibCore.General): bone mappings and the loader's enums.
using System;
using UnityEngine;

namespace TriLibCore.General
{
	/// <summary>One human bone and the model bone names that may stand for it.</summary>
	[Serializable]
	public class BoneMapping
	{
		public HumanBodyBones HumanBone;
		public HumanLimit HumanLimit;
		public string[] BoneNames;

		public BoneMapping(HumanBodyBones humanBone, HumanLimit humanLimit, string[] boneNames)
		{
			HumanBone = humanBone;
			HumanLimit = humanLimit;
			BoneNames = boneNames;
		}
	}

	public enum StringComparisonMode { LeftEqualsRight }

	public enum AnimationType { Generic, Humanoid }
}
