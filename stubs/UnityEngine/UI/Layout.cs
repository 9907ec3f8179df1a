// Stand-in for the Unity engine: UnityEngine.UI layout (layout elements, groups, fitters, LayoutUtility, LayoutRebuilder, CanvasUpdateRegistry); sizes are plain values, nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

	public interface ICanvasElement
	{
		void Rebuild(CanvasUpdate executing);
		Transform transform { get; }
		void LayoutComplete();
		void GraphicUpdateComplete();
		bool IsDestroyed();
	}

	public interface ILayoutElement
	{
		void CalculateLayoutInputHorizontal();
		void CalculateLayoutInputVertical();
		float minWidth { get; }
		float preferredWidth { get; }
		float flexibleWidth { get; }
		float minHeight { get; }
		float preferredHeight { get; }
		float flexibleHeight { get; }
		int layoutPriority { get; }
	}

	public interface ILayoutController
	{
		void SetLayoutHorizontal();
		void SetLayoutVertical();
	}

	public interface ILayoutGroup : ILayoutController { }
	public interface ILayoutSelfController : ILayoutController { }
	public interface ILayoutIgnorer { bool ignoreLayout { get; } }

	// Elements registered for a layout rebuild are rebuilt when PerformUpdate runs (Unity runs it before each frame is drawn).
	public class CanvasUpdateRegistry
	{
		/// <summary>
		/// Only layout rebuilds are queued here; Unity's registry also keeps a graphic rebuild
		/// queue, run after layout in the PreRender and LatePreRender steps.
		/// </summary>
		private static readonly List<ICanvasElement> s_Layout = new List<ICanvasElement>();
		private static bool s_PerformingLayout;

		// Unity runs the layout pass when the canvases are about to render.
		static CanvasUpdateRegistry() { Canvas.willRenderCanvases += PerformUpdate; }

		public static bool RegisterCanvasElementForLayoutRebuild(ICanvasElement element)
		{
			if (element == null || s_PerformingLayout) return false;
			if (!s_Layout.Contains(element)) s_Layout.Add(element);
			return true;
		}

		public static void UnRegisterCanvasElementForRebuild(ICanvasElement element)
		{
			if (!s_PerformingLayout) s_Layout.Remove(element);
		}

		public static bool IsRebuildingLayout() => s_PerformingLayout;

		private static void PerformUpdate()
		{
			s_PerformingLayout = true;
			try
			{
				s_Layout.RemoveAll(e => e == null || e.IsDestroyed());
				s_Layout.Sort((a, b) => Depth(a.transform).CompareTo(Depth(b.transform)));
				for (int step = (int)CanvasUpdate.Prelayout; step <= (int)CanvasUpdate.PostLayout; step++)
					foreach (ICanvasElement e in s_Layout) e.Rebuild((CanvasUpdate)step);
				foreach (ICanvasElement e in s_Layout) e.LayoutComplete();
				s_Layout.Clear();
			}
			finally { s_PerformingLayout = false; }
		}

		private static int Depth(Transform t) { int n = 0; for (; t != null; t = t.parent) n++; return n; }
	}

	public static class LayoutUtility
	{
		public static float GetMinSize(RectTransform rect, int axis) => axis == 0 ? GetMinWidth(rect) : GetMinHeight(rect);
		public static float GetPreferredSize(RectTransform rect, int axis) => axis == 0 ? GetPreferredWidth(rect) : GetPreferredHeight(rect);
		public static float GetFlexibleSize(RectTransform rect, int axis) => axis == 0 ? GetLayoutProperty(rect, e => e.flexibleWidth, 0f) : GetLayoutProperty(rect, e => e.flexibleHeight, 0f);
		public static float GetMinWidth(RectTransform rect) => GetLayoutProperty(rect, e => e.minWidth, 0f);
		public static float GetMinHeight(RectTransform rect) => GetLayoutProperty(rect, e => e.minHeight, 0f);
		public static float GetPreferredWidth(RectTransform rect) => Mathf.Max(GetMinWidth(rect), GetLayoutProperty(rect, e => e.preferredWidth, 0f));
		public static float GetPreferredHeight(RectTransform rect) => Mathf.Max(GetMinHeight(rect), GetLayoutProperty(rect, e => e.preferredHeight, 0f));

		// The highest-priority active layout element decides; among equals the largest value wins, and negative values are unset.
		public static float GetLayoutProperty(RectTransform rect, Func<ILayoutElement, float> property, float defaultValue)
		{
			if (rect == null) return 0f;
			float result = defaultValue;
			int maxPriority = int.MinValue;
			foreach (Component c in rect.GetComponents<Component>())
			{
				if (!(c is ILayoutElement e) || (c is Behaviour b && !b.isActiveAndEnabled)) continue;
				int priority = e.layoutPriority;
				if (priority < maxPriority) continue;
				float value = property(e);
				if (value < 0f) continue;
				if (priority > maxPriority) { result = value; maxPriority = priority; }
				else if (value > result) result = value;
			}
			return result;
		}
	}

	public class LayoutRebuilder : ICanvasElement
	{
		private readonly RectTransform m_Root;
		private LayoutRebuilder(RectTransform root) { m_Root = root; }

		public Transform transform => m_Root;
		public bool IsDestroyed() => m_Root == null;
		public void LayoutComplete() { }
		public void GraphicUpdateComplete() { }
		public override bool Equals(object obj) => obj is LayoutRebuilder r && r.m_Root == m_Root;
		public override int GetHashCode() => m_Root != null ? m_Root.GetHashCode() : 0;

		public void Rebuild(CanvasUpdate executing)
		{
			if (executing == CanvasUpdate.Layout && m_Root != null) ForceRebuildLayoutImmediate(m_Root);
		}

		// Marks the outermost layout group above the rect (or the rect's own controller) for the next layout pass.
		public static void MarkLayoutForRebuild(RectTransform rect)
		{
			if (rect == null || rect.gameObject == null) return;
			RectTransform root = rect;
			for (RectTransform t = rect; ; )
			{
				RectTransform parent = t.parent as RectTransform;
				if (parent == null || !HasActive<ILayoutGroup>(parent)) break;
				t = parent;
				root = parent;
			}
			if (root == rect && !HasActive<ILayoutController>(root)) return;
			CanvasUpdateRegistry.RegisterCanvasElementForLayoutRebuild(new LayoutRebuilder(root));
		}

		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
			Calculate(layoutRoot, e => e.CalculateLayoutInputHorizontal());
			Control(layoutRoot, c => c.SetLayoutHorizontal());
			Calculate(layoutRoot, e => e.CalculateLayoutInputVertical());
			Control(layoutRoot, c => c.SetLayoutVertical());
		}

		private static bool HasActive<T>(Component rect)
		{
			foreach (Component c in rect.GetComponents<Component>())
				if (c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)) return true;
			return false;
		}

		// Children first, as a group's input depends on its children's sizes.
		private static void Calculate(RectTransform rect, Action<ILayoutElement> action)
		{
			if (rect == null || !rect.gameObject.activeInHierarchy) return;
			// Descends only under an active layout group; Unity's LayoutRebuilder descends under
			// any rect that carries a layout element or a layout group.
			if (HasActive<ILayoutGroup>(rect))
				for (int i = 0; i < rect.childCount; i++) Calculate(rect.GetChild(i) as RectTransform, action);
			foreach (Component c in rect.GetComponents<Component>())
				if (c is ILayoutElement e && (!(c is Behaviour b) || b.isActiveAndEnabled)) action(e);
		}

		// Parents first, self controllers before groups.
		private static void Control(RectTransform rect, Action<ILayoutController> action)
		{
			if (rect == null || !rect.gameObject.activeInHierarchy) return;
			Component[] components = rect.GetComponents<Component>();
			foreach (Component c in components)
				if (c is ILayoutSelfController s && (!(c is Behaviour b) || b.isActiveAndEnabled)) action(s);
			foreach (Component c in components)
				if (c is ILayoutController l && !(c is ILayoutSelfController) && (!(c is Behaviour b) || b.isActiveAndEnabled)) action(l);
			// Every active child is visited even when this rect has no controller; Unity's
			// LayoutRebuilder stops descending at a rect without one.
			for (int i = 0; i < rect.childCount; i++) Control(rect.GetChild(i) as RectTransform, action);
		}
	}

	public class LayoutElement : UIBehaviour, ILayoutElement, ILayoutIgnorer
	{
		[SerializeField] private bool m_IgnoreLayout;
		[SerializeField] private float m_MinWidth = -1f, m_MinHeight = -1f, m_PreferredWidth = -1f, m_PreferredHeight = -1f, m_FlexibleWidth = -1f, m_FlexibleHeight = -1f;
		[SerializeField] private int m_LayoutPriority = 1;

		/// <summary>
		/// Each setter marks the layout dirty even when the value is unchanged; Unity's
		/// LayoutElement does so only on a change.
		/// </summary>
		public virtual bool ignoreLayout { get => m_IgnoreLayout; set { m_IgnoreLayout = value; SetDirty(); } }
		public virtual float minWidth { get => m_MinWidth; set { m_MinWidth = value; SetDirty(); } }
		public virtual float minHeight { get => m_MinHeight; set { m_MinHeight = value; SetDirty(); } }
		public virtual float preferredWidth { get => m_PreferredWidth; set { m_PreferredWidth = value; SetDirty(); } }
		public virtual float preferredHeight { get => m_PreferredHeight; set { m_PreferredHeight = value; SetDirty(); } }
		public virtual float flexibleWidth { get => m_FlexibleWidth; set { m_FlexibleWidth = value; SetDirty(); } }
		public virtual float flexibleHeight { get => m_FlexibleHeight; set { m_FlexibleHeight = value; SetDirty(); } }
		public virtual int layoutPriority { get => m_LayoutPriority; set { m_LayoutPriority = value; SetDirty(); } }
		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }

		protected void SetDirty() { if (IsActive()) LayoutRebuilder.MarkLayoutForRebuild(transform as RectTransform); }
		/// <summary>
		/// Only enabling marks the layout here; Unity's LayoutElement also marks it when disabled
		/// and when its parent changes.
		/// </summary>
		protected override void OnEnable() { base.OnEnable(); SetDirty(); }
	}

	public abstract class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutGroup
	{
		[SerializeField] protected RectOffset m_Padding = new RectOffset();
		[SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;
		protected DrivenRectTransformTracker m_Tracker;
		private Vector2 m_TotalMinSize, m_TotalPreferredSize, m_TotalFlexibleSize;
		private readonly List<RectTransform> m_RectChildren = new List<RectTransform>();

		public RectOffset padding { get => m_Padding; set { m_Padding = value; SetDirty(); } }
		public TextAnchor childAlignment { get => m_ChildAlignment; set { m_ChildAlignment = value; SetDirty(); } }
		protected RectTransform rectTransform => transform as RectTransform;
		protected List<RectTransform> rectChildren => m_RectChildren;

		public virtual void CalculateLayoutInputHorizontal()
		{
			m_RectChildren.Clear();
			for (int i = 0; i < rectTransform.childCount; i++)
			{
				RectTransform rect = rectTransform.GetChild(i) as RectTransform;
				if (rect == null || !rect.gameObject.activeInHierarchy) continue;
				bool ignored = false;
				foreach (Component c in rect.GetComponents<Component>())
					if (c is ILayoutIgnorer ig && ig.ignoreLayout && (!(c is Behaviour b) || b.isActiveAndEnabled)) { ignored = true; break; }
				if (!ignored) m_RectChildren.Add(rect);
			}
			m_Tracker.Clear();
		}

		public abstract void CalculateLayoutInputVertical();
		public abstract void SetLayoutHorizontal();
		public abstract void SetLayoutVertical();

		public virtual float minWidth => m_TotalMinSize.x;
		public virtual float preferredWidth => m_TotalPreferredSize.x;
		public virtual float flexibleWidth => m_TotalFlexibleSize.x;
		public virtual float minHeight => m_TotalMinSize.y;
		public virtual float preferredHeight => m_TotalPreferredSize.y;
		public virtual float flexibleHeight => m_TotalFlexibleSize.y;
		public virtual int layoutPriority => 0;

		protected float GetTotalMinSize(int axis) => m_TotalMinSize[axis];
		protected float GetTotalPreferredSize(int axis) => m_TotalPreferredSize[axis];
		protected float GetTotalFlexibleSize(int axis) => m_TotalFlexibleSize[axis];

		protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
		{
			m_TotalMinSize[axis] = totalMin;
			m_TotalPreferredSize[axis] = totalPreferred;
			m_TotalFlexibleSize[axis] = totalFlexible;
		}

		// 0 for left/upper, 0.5 for centre, 1 for right/lower, from childAlignment.
		protected float GetAlignmentOnAxis(int axis) => axis == 0 ? (int)childAlignment % 3 * 0.5f : (int)childAlignment / 3 * 0.5f;

		protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
		{
			float required = requiredSpaceWithoutPadding + (axis == 0 ? padding.horizontal : padding.vertical);
			float available = rectTransform.rect.size[axis];
			return (axis == 0 ? padding.left : padding.top) + (available - required) * GetAlignmentOnAxis(axis);
		}

		protected void SetChildAlongAxis(RectTransform rect, int axis, float pos) => SetChildAlongAxisWithScale(rect, axis, pos, 1f);
		protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size) => SetChildAlongAxisWithScale(rect, axis, pos, size, 1f);

		protected void SetChildAlongAxisWithScale(RectTransform rect, int axis, float pos, float scaleFactor)
		{
			if (rect == null) return;
			SetChildAlongAxisWithScale(rect, axis, pos, rect.sizeDelta[axis], scaleFactor);
		}

		// Anchors the child to the upper left corner and places it pos from that edge along the axis.
		protected void SetChildAlongAxisWithScale(RectTransform rect, int axis, float pos, float size, float scaleFactor)
		{
			if (rect == null) return;
			rect.anchorMin = Vector2.up;
			rect.anchorMax = Vector2.up;
			Vector2 sizeDelta = rect.sizeDelta;
			sizeDelta[axis] = size;
			rect.sizeDelta = sizeDelta;
			Vector2 position = rect.anchoredPosition;
			position[axis] = axis == 0 ? pos + size * rect.pivot[axis] * scaleFactor : -pos - size * (1f - rect.pivot[axis]) * scaleFactor;
			rect.anchoredPosition = position;
		}

		/// <summary>
		/// During a layout pass the registry refuses the mark, so the change is dropped; Unity's
		/// LayoutGroup delays such a mark to the next frame instead.
		/// </summary>
		protected void SetDirty() { if (IsActive()) LayoutRebuilder.MarkLayoutForRebuild(rectTransform); }
		protected override void OnEnable() { base.OnEnable(); SetDirty(); }
		protected override void OnDisable() { m_Tracker.Clear(); LayoutRebuilder.MarkLayoutForRebuild(rectTransform); base.OnDisable(); }
		protected override void OnRectTransformDimensionsChange() { base.OnRectTransformDimensionsChange(); SetDirty(); }
		protected virtual void OnTransformChildrenChanged() => SetDirty();
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		[SerializeField] protected float m_Spacing;
		public float spacing { get => m_Spacing; set { m_Spacing = value; SetDirty(); } }
		/// <summary>
		/// These flags, unlike spacing, mark no layout dirty when set; Unity's setters do, so here
		/// a change shows only after something else marks the layout.
		/// </summary>
		public bool childForceExpandWidth { get; set; } = true;
		public bool childForceExpandHeight { get; set; } = true;
		public bool childControlWidth { get; set; } = true;
		public bool childControlHeight { get; set; } = true;
		public bool childScaleWidth { get; set; }
		public bool childScaleHeight { get; set; }
		public bool reverseArrangement { get; set; }

		private void GetChildSizes(RectTransform child, int axis, bool controlSize, bool childForceExpand, out float min, out float preferred, out float flexible)
		{
			if (!controlSize) { min = child.sizeDelta[axis]; preferred = min; flexible = 0f; }
			else
			{
				min = LayoutUtility.GetMinSize(child, axis);
				preferred = LayoutUtility.GetPreferredSize(child, axis);
				flexible = LayoutUtility.GetFlexibleSize(child, axis);
			}
			if (childForceExpand) flexible = Mathf.Max(flexible, 1f);
		}

		// Sums the children's sizes along the group's axis, or takes their largest across it.
		protected void CalcAlongAxis(int axis, bool isVertical)
		{
			float combinedPadding = axis == 0 ? padding.horizontal : padding.vertical;
			bool controlSize = axis == 0 ? childControlWidth : childControlHeight;
			bool useScale = axis == 0 ? childScaleWidth : childScaleHeight;
			bool childForceExpand = axis == 0 ? childForceExpandWidth : childForceExpandHeight;
			float totalMin = combinedPadding, totalPreferred = combinedPadding, totalFlexible = 0f;
			bool alongOtherAxis = isVertical ^ (axis == 1);
			for (int i = 0; i < rectChildren.Count; i++)
			{
				RectTransform child = rectChildren[i];
				GetChildSizes(child, axis, controlSize, childForceExpand, out float min, out float preferred, out float flexible);
				if (useScale) { float s = child.localScale[axis]; min *= s; preferred *= s; flexible *= s; }
				if (alongOtherAxis)
				{
					totalMin = Mathf.Max(min + combinedPadding, totalMin);
					totalPreferred = Mathf.Max(preferred + combinedPadding, totalPreferred);
					totalFlexible = Mathf.Max(flexible, totalFlexible);
				}
				else
				{
					totalMin += min + spacing;
					totalPreferred += preferred + spacing;
					totalFlexible += flexible;
				}
			}
			if (!alongOtherAxis && rectChildren.Count > 0) { totalMin -= spacing; totalPreferred -= spacing; }
			totalPreferred = Mathf.Max(totalMin, totalPreferred);
			SetLayoutInputForAxis(totalMin, totalPreferred, totalFlexible, axis);
		}

		protected void SetChildrenAlongAxis(int axis, bool isVertical)
		{
			float size = rectTransform.rect.size[axis];
			bool controlSize = axis == 0 ? childControlWidth : childControlHeight;
			bool useScale = axis == 0 ? childScaleWidth : childScaleHeight;
			bool childForceExpand = axis == 0 ? childForceExpandWidth : childForceExpandHeight;
			float alignmentOnAxis = GetAlignmentOnAxis(axis);
			bool alongOtherAxis = isVertical ^ (axis == 1);
			int start = reverseArrangement ? rectChildren.Count - 1 : 0, end = reverseArrangement ? -1 : rectChildren.Count, step = reverseArrangement ? -1 : 1;
			if (alongOtherAxis)
			{
				float innerSize = size - (axis == 0 ? padding.horizontal : padding.vertical);
				for (int i = start; i != end; i += step)
				{
					RectTransform child = rectChildren[i];
					GetChildSizes(child, axis, controlSize, childForceExpand, out float min, out float preferred, out float flexible);
					float scale = useScale ? child.localScale[axis] : 1f;
					float requiredSpace = Mathf.Clamp(innerSize, min, flexible > 0f ? size : preferred);
					float startOffset = GetStartOffset(axis, requiredSpace * scale);
					if (controlSize) SetChildAlongAxisWithScale(child, axis, startOffset, requiredSpace, scale);
					else SetChildAlongAxisWithScale(child, axis, startOffset + (requiredSpace - child.sizeDelta[axis]) * alignmentOnAxis, scale);
				}
				return;
			}
			float pos = axis == 0 ? padding.left : padding.top;
			float itemFlexibleMultiplier = 0f, minMaxLerp = 0f;
			float surplusSpace = size - GetTotalPreferredSize(axis);
			if (surplusSpace > 0f)
			{
				if (GetTotalFlexibleSize(axis) == 0f) pos = GetStartOffset(axis, GetTotalPreferredSize(axis) - (axis == 0 ? padding.horizontal : padding.vertical));
				else itemFlexibleMultiplier = surplusSpace / GetTotalFlexibleSize(axis);
			}
			if (GetTotalMinSize(axis) != GetTotalPreferredSize(axis))
				minMaxLerp = Mathf.Clamp01((size - GetTotalMinSize(axis)) / (GetTotalPreferredSize(axis) - GetTotalMinSize(axis)));
			for (int i = start; i != end; i += step)
			{
				RectTransform child = rectChildren[i];
				GetChildSizes(child, axis, controlSize, childForceExpand, out float min, out float preferred, out float flexible);
				float scale = useScale ? child.localScale[axis] : 1f;
				float childSize = Mathf.Lerp(min, preferred, minMaxLerp) + flexible * itemFlexibleMultiplier;
				if (controlSize) SetChildAlongAxisWithScale(child, axis, pos, childSize, scale);
				else SetChildAlongAxisWithScale(child, axis, pos + (childSize - child.sizeDelta[axis]) * alignmentOnAxis, scale);
				pos += childSize * scale + spacing;
			}
		}
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		public override void CalculateLayoutInputHorizontal() { base.CalculateLayoutInputHorizontal(); CalcAlongAxis(0, false); }
		public override void CalculateLayoutInputVertical() => CalcAlongAxis(1, false);
		public override void SetLayoutHorizontal() => SetChildrenAlongAxis(0, false);
		public override void SetLayoutVertical() => SetChildrenAlongAxis(1, false);
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		public override void CalculateLayoutInputHorizontal() { base.CalculateLayoutInputHorizontal(); CalcAlongAxis(0, true); }
		public override void CalculateLayoutInputVertical() => CalcAlongAxis(1, true);
		public override void SetLayoutHorizontal() => SetChildrenAlongAxis(0, true);
		public override void SetLayoutVertical() => SetChildrenAlongAxis(1, true);
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
		[SerializeField] private Vector2 m_CellSize = new Vector2(100f, 100f);
		[SerializeField] private Vector2 m_Spacing;
		[SerializeField] private Constraint m_Constraint;
		[SerializeField] private int m_ConstraintCount = 2;
		public Vector2 cellSize { get => m_CellSize; set { m_CellSize = value; SetDirty(); } }
		public Vector2 spacing { get => m_Spacing; set { m_Spacing = value; SetDirty(); } }
		public Constraint constraint { get => m_Constraint; set { m_Constraint = value; SetDirty(); } }
		public int constraintCount { get => m_ConstraintCount; set { m_ConstraintCount = Mathf.Max(1, value); SetDirty(); } }

		// Cells fill rows from the upper left corner; the column count comes from the constraint or the width.
		private int Columns()
		{
			int n = Mathf.Max(1, rectChildren.Count);
			if (m_Constraint == Constraint.FixedColumnCount) return m_ConstraintCount;
			if (m_Constraint == Constraint.FixedRowCount) return Mathf.CeilToInt(n / (float)m_ConstraintCount);
			float width = rectTransform.rect.size.x;
			return Mathf.Max(1, Mathf.FloorToInt((width - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
		}

		public override void CalculateLayoutInputHorizontal()
		{
			base.CalculateLayoutInputHorizontal();
			int cols = m_Constraint == Constraint.Flexible ? 1 : Columns();
			float size = padding.horizontal + (cellSize.x + spacing.x) * cols - spacing.x;
			SetLayoutInputForAxis(size, m_Constraint == Constraint.Flexible ? padding.horizontal + (cellSize.x + spacing.x) * Mathf.CeilToInt(Mathf.Sqrt(rectChildren.Count)) - spacing.x : size, -1f, 0);
		}

		public override void CalculateLayoutInputVertical()
		{
			int rows = Mathf.CeilToInt(rectChildren.Count / (float)Columns());
			float size = padding.vertical + (cellSize.y + spacing.y) * rows - spacing.y;
			SetLayoutInputForAxis(size, size, -1f, 1);
		}

		public override void SetLayoutHorizontal() => SetCells(0);
		public override void SetLayoutVertical() => SetCells(1);

		/// <summary>
		/// Cells always start at the upper-left padding corner and fill rows first, and
		/// childAlignment is not applied; Unity's GridLayoutGroup also honours startCorner and
		/// startAxis and shifts the whole block by childAlignment.
		/// </summary>
		private void SetCells(int axis)
		{
			int cols = Columns();
			for (int i = 0; i < rectChildren.Count; i++)
			{
				int index = axis == 0 ? i % cols : i / cols;
				float start = axis == 0 ? padding.left : padding.top;
				SetChildAlongAxis(rectChildren[i], axis, start + (cellSize[axis] + spacing[axis]) * index, cellSize[axis]);
			}
		}
	}

	public class ContentSizeFitter : UIBehaviour, ILayoutSelfController
	{
		public enum FitMode { Unconstrained, MinSize, PreferredSize }
		[SerializeField] private FitMode m_HorizontalFit, m_VerticalFit;
		public FitMode horizontalFit { get => m_HorizontalFit; set { m_HorizontalFit = value; SetDirty(); } }
		public FitMode verticalFit { get => m_VerticalFit; set { m_VerticalFit = value; SetDirty(); } }
		private RectTransform rectTransform => transform as RectTransform;

		public virtual void SetLayoutHorizontal() => HandleSelfFittingAlongAxis(0);
		public virtual void SetLayoutVertical() => HandleSelfFittingAlongAxis(1);

		private void HandleSelfFittingAlongAxis(int axis)
		{
			FitMode fit = axis == 0 ? m_HorizontalFit : m_VerticalFit;
			if (fit == FitMode.Unconstrained) return;
			float size = fit == FitMode.MinSize ? LayoutUtility.GetMinSize(rectTransform, axis) : LayoutUtility.GetPreferredSize(rectTransform, axis);
			rectTransform.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, size);
		}

		protected void SetDirty() { if (IsActive()) LayoutRebuilder.MarkLayoutForRebuild(rectTransform); }
		/// <summary>
		/// Unity's ContentSizeFitter also marks the layout for rebuild when it is disabled; this
		/// stub does not.
		/// </summary>
		protected override void OnEnable() { base.OnEnable(); SetDirty(); }
		protected override void OnRectTransformDimensionsChange() => SetDirty();
	}

	public class AspectRatioFitter : UIBehaviour, ILayoutSelfController
	{
		public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }
		[SerializeField] private AspectMode m_AspectMode;
		[SerializeField] private float m_AspectRatio = 1f;
		public AspectMode aspectMode { get => m_AspectMode; set { m_AspectMode = value; UpdateRect(); } }
		public float aspectRatio { get => m_AspectRatio; set { m_AspectRatio = value; UpdateRect(); } }
		private RectTransform rectTransform => transform as RectTransform;

		private Vector2 GetParentSize() => rectTransform.parent is RectTransform parent ? parent.rect.size : Vector2.zero;

		private void UpdateRect()
		{
			if (!IsActive() || rectTransform == null) return;
			switch (m_AspectMode)
			{
				case AspectMode.WidthControlsHeight:
					rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rectTransform.rect.width / m_AspectRatio);
					break;
				case AspectMode.HeightControlsWidth:
					rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rectTransform.rect.height * m_AspectRatio);
					break;
				case AspectMode.FitInParent:
				case AspectMode.EnvelopeParent:
					rectTransform.anchorMin = Vector2.zero;
					rectTransform.anchorMax = Vector2.one;
					rectTransform.anchoredPosition = Vector2.zero;
					Vector2 parentSize = GetParentSize();
					Vector2 sizeDelta = Vector2.zero;
					if ((parentSize.y * m_AspectRatio < parentSize.x) ^ (m_AspectMode == AspectMode.FitInParent))
						sizeDelta.y = parentSize.x / m_AspectRatio - parentSize.y;
					else
						sizeDelta.x = parentSize.y * m_AspectRatio - parentSize.x;
					rectTransform.sizeDelta = sizeDelta;
					break;
			}
		}

		public virtual void SetLayoutHorizontal() { }
		public virtual void SetLayoutVertical() { }
		protected override void OnEnable() { base.OnEnable(); UpdateRect(); }
		protected override void OnRectTransformDimensionsChange() => UpdateRect();
	}

	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
		[SerializeField] protected float m_ScaleFactor = 1f;
		[SerializeField] protected float m_ReferencePixelsPerUnit = 100f;
		[SerializeField] protected float m_DefaultSpriteDPI = 96f;
		[SerializeField] protected float m_FallbackScreenDPI = 96f;
		private Canvas m_Canvas;

		public ScaleMode uiScaleMode { get; set; }
		public float scaleFactor { get => m_ScaleFactor; set => m_ScaleFactor = Mathf.Max(0.01f, value); }
		public float referencePixelsPerUnit { get => m_ReferencePixelsPerUnit; set => m_ReferencePixelsPerUnit = value; }

		protected override void OnEnable() { base.OnEnable(); m_Canvas = GetComponent<Canvas>(); Handle(); }
		protected virtual void Update() => Handle();

		protected virtual void Handle()
		{
			// Any canvas with this component is scaled here; Unity's CanvasScaler acts only on a
			// root canvas and treats world-space canvases apart.
			if (m_Canvas == null) return;
			switch (uiScaleMode)
			{
				case ScaleMode.ConstantPixelSize: HandleConstantPixelSize(); break;
				case ScaleMode.ScaleWithScreenSize: HandleScaleWithScreenSize(); break;
				case ScaleMode.ConstantPhysicalSize: HandleConstantPhysicalSize(); break;
			}
		}

		protected virtual void HandleConstantPixelSize() { SetScaleFactor(m_ScaleFactor); SetReferencePixelsPerUnit(m_ReferencePixelsPerUnit); }
		/// <summary>
		/// Keeps the constant scaleFactor; Unity's CanvasScaler derives the factor from the screen
		/// size against a reference resolution, which this stub has no setting for.
		/// </summary>
		protected virtual void HandleScaleWithScreenSize() { SetScaleFactor(m_ScaleFactor); SetReferencePixelsPerUnit(m_ReferencePixelsPerUnit); }

		protected virtual void HandleConstantPhysicalSize()
		{
			float dpi = Screen.dpi == 0f ? m_FallbackScreenDPI : Screen.dpi;
			// Divides by a fixed 96; Unity divides by the chosen physical unit per inch, 72 for
			// its default of points, so a 144 dpi screen gives 1.5 here but 2 in Unity.
			SetScaleFactor(dpi / 96f);
			// With the defaults this keeps 100 reference pixels per unit, where Unity's points
			// setting gives 100 × 72 / 96 = 75.
			SetReferencePixelsPerUnit(m_ReferencePixelsPerUnit * 96f / m_DefaultSpriteDPI);
		}

		protected void SetScaleFactor(float scaleFactor)
		{
			if (m_Canvas == null) m_Canvas = GetComponent<Canvas>();
			if (m_Canvas != null) m_Canvas.scaleFactor = scaleFactor;
		}

		protected void SetReferencePixelsPerUnit(float referencePixelsPerUnit)
		{
			if (m_Canvas == null) m_Canvas = GetComponent<Canvas>();
			if (m_Canvas != null) m_Canvas.referencePixelsPerUnit = referencePixelsPerUnit;
		}
	}

	/// <summary>
	/// Nothing is clipped here; Unity's Mask hides child graphics outside its own graphic through
	/// the stencil buffer.
	/// </summary>
	public class Mask : UIBehaviour
	{
		[SerializeField] private bool m_ShowMaskGraphic = true;
		public bool showMaskGraphic { get => m_ShowMaskGraphic; set => m_ShowMaskGraphic = value; }
	}

	/// <summary>
	/// Nothing is clipped here either; Unity's RectMask2D clips children to its rect, shrunk by
	/// padding.
	/// </summary>
	public class RectMask2D : UIBehaviour
	{
		public Vector4 padding { get; set; }
	}

	public class GraphicRaycaster : BaseRaycaster { }

	public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
	{
		private Graphic m_Graphic;
		protected Graphic graphic => m_Graphic != null ? m_Graphic : (m_Graphic = GetComponent<Graphic>());
		public abstract void ModifyMesh(VertexHelper vh);
		protected override void OnEnable() { base.OnEnable(); if (graphic != null) graphic.SetVerticesDirty(); }
		protected override void OnDisable() { if (graphic != null) graphic.SetVerticesDirty(); base.OnDisable(); }
	}
}
