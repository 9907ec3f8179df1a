// Stand-in for TriLib (TriLibCore.Utils, TriLibCore.Extensions): name matching and the deep child search.
using System;
using TriLibCore.General;
using UnityEngine;

namespace TriLibCore.Utils
{
	public static class StringComparer
	{
		/// <summary>Whether left matches right under the mode, ignoring case when asked.</summary>
		public static bool Matches(StringComparisonMode stringComparisonMode, bool caseInsensitive, string left, string right)
		{
			if (left == null || right == null) return false;
			return string.Equals(left, right, caseInsensitive ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
		}
	}
}

namespace TriLibCore.Extensions
{
	public static class TransformExtensions
	{
		/// <summary>The first descendant (depth first, the transform itself excluded) whose name matches, or null.</summary>
		public static Transform FindDeepChild(this Transform transform, string right, StringComparisonMode stringComparisonMode, bool caseInsensitive)
		{
			for (var i = 0; i < transform.childCount; i++)
			{
				var child = transform.GetChild(i);
				if (Utils.StringComparer.Matches(stringComparisonMode, caseInsensitive, child.name, right)) return child;
				var found = child.FindDeepChild(right, stringComparisonMode, caseInsensitive);
				if (found != null) return found;
			}
			return null;
		}
	}
}
