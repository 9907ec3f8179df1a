// Stand-in for the Unity engine: UnityEngine.DrivenRectTransformTracker; it records which properties a layout drives, which only the editor shows.
namespace UnityEngine
{
	public struct DrivenRectTransformTracker
	{
		public void Add(Object driver, RectTransform rectTransform, DrivenTransformProperties drivenProperties) { }
		public void Clear() { }
	}
}
