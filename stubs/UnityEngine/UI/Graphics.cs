// Stand-in for the Unity engine: UnityEngine.UI graphics (Graphic, Image, RawImage, Text, VertexHelper); they keep their state and draw nothing.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public interface IMeshModifier { void ModifyMesh(VertexHelper verts); }

	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour, ICanvasElement
	{
		protected Material m_Material;
		[SerializeField] private Color m_Color = Color.white;
		[SerializeField] private bool m_RaycastTarget = true;
		private RectTransform m_RectTransform;

		private static Material s_DefaultUI;
		public static Material defaultGraphicMaterial => s_DefaultUI != null ? s_DefaultUI : (s_DefaultUI = new Material(Shader.Find("UI/Default")));
		public virtual Material defaultMaterial => defaultGraphicMaterial;
		public virtual Color color { get => m_Color; set { if (m_Color != value) { m_Color = value; SetVerticesDirty(); } } }
		public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
		public Vector4 raycastPadding { get; set; }
		public RectTransform rectTransform => m_RectTransform != null ? m_RectTransform : (m_RectTransform = GetComponent<RectTransform>());
		public Canvas canvas => GetComponentInParent<Canvas>();
		public virtual Material material { get => m_Material != null ? m_Material : defaultMaterial; set { if (m_Material != value) { m_Material = value; SetMaterialDirty(); } } }
		public virtual Material materialForRendering => material;

		public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); SetMaterialDirty(); }
		public virtual void SetLayoutDirty() { if (IsActive()) LayoutRebuilder.MarkLayoutForRebuild(rectTransform); }
		/// <summary>
		/// Empty here, so no graphic rebuild is queued and OnPopulateMesh and mesh modifiers never
		/// run; Unity's Graphic registers itself with CanvasUpdateRegistry for a graphic rebuild.
		/// </summary>
		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }
		public virtual void SetNativeSize() { }
		public virtual void Rebuild(CanvasUpdate update) { }
		public virtual void LayoutComplete() { }
		public virtual void GraphicUpdateComplete() { }

		// Fills the mesh the graphic would draw; nothing draws it here.
		protected virtual void OnPopulateMesh(VertexHelper vh) => vh.Clear();

		protected override void OnEnable() { base.OnEnable(); SetAllDirty(); }
		protected override void OnRectTransformDimensionsChange() { if (IsActive()) { SetLayoutDirty(); SetVerticesDirty(); } }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic, ILayoutElement
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		[SerializeField] private Sprite m_Sprite;
		public Sprite sprite { get => m_Sprite; set { if (m_Sprite != value) { m_Sprite = value; SetAllDirty(); } } }
		public Type type { get; set; }

		// The sprite's size in pixels (a stand-in sprite covers its whole texture).
		public override void SetNativeSize()
		{
			if (sprite == null || sprite.texture == null) return;
			rectTransform.anchorMax = rectTransform.anchorMin;
			rectTransform.sizeDelta = new Vector2(sprite.texture.width, sprite.texture.height);
			SetAllDirty();
		}

		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
		public virtual float minWidth => 0f;
		/// <summary>
		/// The texture's size whatever the type, with no pixels-per-unit division; Unity's Image
		/// gives the sprite rect over pixels per unit, or the border size for sliced and tiled
		/// images.
		/// </summary>
		public virtual float preferredWidth => sprite != null && sprite.texture != null ? sprite.texture.width : 0f;
		public virtual float flexibleWidth => -1f;
		public virtual float minHeight => 0f;
		public virtual float preferredHeight => sprite != null && sprite.texture != null ? sprite.texture.height : 0f;
		public virtual float flexibleHeight => -1f;
		public virtual int layoutPriority => 0;
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField] private Texture m_Texture;
		public Texture texture { get => m_Texture; set { if (m_Texture != value) { m_Texture = value; SetVerticesDirty(); SetMaterialDirty(); } } }
	}

	// What the text generator reports; nothing is laid out, so the best-fit size is the set size.
	public class TextGenerator
	{
		public int fontSizeUsedForBestFit { get; internal set; }
	}

	public class Text : MaskableGraphic, ILayoutElement
	{
		[SerializeField] private string m_Text = string.Empty;
		private readonly TextGenerator m_Generator = new TextGenerator();

		public virtual string text { get => m_Text; set { value ??= string.Empty; if (m_Text != value) { m_Text = value; SetVerticesDirty(); SetLayoutDirty(); } } }
		public bool resizeTextForBestFit { get; set; }
		public int resizeTextMaxSize { get; set; } = 40;
		public TextGenerator cachedTextGenerator { get { m_Generator.fontSizeUsedForBestFit = resizeTextMaxSize; return m_Generator; } }

		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
		public virtual float minWidth => 0f;
		/// <summary>
		/// Text is never measured, so its preferred size is 0 on both axes, unlike Unity's Text,
		/// which measures the string with its font.
		/// </summary>
		public virtual float preferredWidth => 0f;
		public virtual float flexibleWidth => -1f;
		public virtual float minHeight => 0f;
		public virtual float preferredHeight => 0f;
		public virtual float flexibleHeight => -1f;
		public virtual int layoutPriority => 0;
	}

	public class VertexHelper : System.IDisposable
	{
		private readonly List<UIVertex> m_Verts = new List<UIVertex>();
		private readonly List<int> m_Indices = new List<int>();

		public VertexHelper() { }
		public int currentVertCount => m_Verts.Count;
		public int currentIndexCount => m_Indices.Count;

		public void Clear() { m_Verts.Clear(); m_Indices.Clear(); }
		public void Dispose() => Clear();

		public void AddUIVertexQuad(UIVertex[] verts)
		{
			int start = currentVertCount;
			for (int i = 0; i < 4; i++) m_Verts.Add(verts[i]);
			m_Indices.AddRange(new[] { start, start + 1, start + 2, start + 2, start + 3, start });
		}

		public void AddUIVertexTriangleStream(List<UIVertex> verts)
		{
			int start = currentVertCount;
			m_Verts.AddRange(verts);
			for (int i = 0; i < verts.Count; i++) m_Indices.Add(start + i);
		}

		// The vertices as a triangle list, three per triangle.
		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			foreach (int i in m_Indices) stream.Add(m_Verts[i]);
		}
	}
}
