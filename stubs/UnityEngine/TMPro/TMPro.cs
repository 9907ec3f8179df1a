// Stand-in for Unity's TextMesh Pro package (TMPro): text, input field and dropdown components keep their state and raise their events; no glyph is laid out or drawn.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
	public enum TextAlignmentOptions
	{
		/// <summary>
		/// Only these alignments exist here; TextMesh Pro's own enum also has justified, flush and
		/// geometry-aligned columns and baseline alignments.
		/// </summary>
		TopLeft = 257, Top = 258, TopRight = 260,
		Left = 513, Center = 514, Right = 516,
		BottomLeft = 1025, Bottom = 1026, BottomRight = 1028,
		MidlineLeft = 4097, Midline = 4098, MidlineRight = 4100,
		CaplineLeft = 8193, Capline = 8194, CaplineRight = 8196,
		CaplineCenter = 8194
	}

	public enum VerticalAlignmentOptions { Top = 256, Middle = 512, Bottom = 1024, Baseline = 2048, Geometry = 4096, Capline = 8192 }
	public enum TextWrappingModes { NoWrap = 0, Normal = 1, PreserveWhitespace = 2, PreserveWhitespaceNoWrap = 3 }
	public enum TextOverflowModes { Overflow = 0, Ellipsis = 1, Masking = 2, Truncate = 3, ScrollRect = 4, Page = 5, Linked = 6 }

	[Flags]
	public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64, Superscript = 128, Subscript = 256, Highlight = 512 }

	public class TMP_FontAsset : ScriptableObject { }

	public struct TMP_LinkInfo
	{
		internal string linkID;
		internal string linkText;
		public string GetLinkID() => linkID;
		public string GetLinkText() => linkText;
	}

	public class TMP_TextInfo
	{
		public TMP_LinkInfo[] linkInfo = Array.Empty<TMP_LinkInfo>();
		public int linkCount;
	}

	public abstract class TMP_Text : MaskableGraphic, ILayoutElement
	{
		private static readonly Regex s_Link = new Regex("<link=\"?([^\">]*)\"?>(.*?)</link>", RegexOptions.Singleline);
		[SerializeField] protected string m_text = string.Empty;
		private TMP_TextInfo m_TextInfo;

		public virtual string text
		{
			get => m_text;
			set { if (m_text != value) { m_text = value; m_TextInfo = null; SetVerticesDirty(); SetLayoutDirty(); } }
		}

		public TMP_FontAsset font { get; set; }
		public float fontSize { get; set; } = 36f;
		public FontStyles fontStyle { get; set; }
		public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
		public VerticalAlignmentOptions verticalAlignment { get; set; } = VerticalAlignmentOptions.Top;
		public TextWrappingModes textWrappingMode { get; set; } = TextWrappingModes.Normal;
		public TextOverflowModes overflowMode { get; set; }
		public bool richText { get; set; } = true;
		public Color32 faceColor { get; set; } = new Color32(255, 255, 255, 255);
		public Color32 outlineColor { get; set; } = new Color32(0, 0, 0, 255);
		public float outlineWidth { get; set; }

		// No glyph is laid out, so nothing is ever cut off.
		public bool isTextTruncated => false;

		// The links of the rich text, as TMP parses them from <link="id">…</link> tags.
		public TMP_TextInfo textInfo
		{
			get
			{
				if (m_TextInfo != null) return m_TextInfo;
				var links = new List<TMP_LinkInfo>();
				// Links are parsed from the text on the first read after a change, with no mesh
				// update, and the array holds exactly linkCount entries; TextMesh Pro fills
				// textInfo only when it generates the mesh, and its linkInfo array may be longer
				// than linkCount.
				if (richText && m_text != null)
					foreach (Match m in s_Link.Matches(m_text))
						links.Add(new TMP_LinkInfo { linkID = m.Groups[1].Value, linkText = m.Groups[2].Value });
				return m_TextInfo = new TMP_TextInfo { linkInfo = links.ToArray(), linkCount = links.Count };
			}
		}

		// A plain estimate, as no font is loaded: each character half the font size wide, each line the font size high.
		public Vector2 GetPreferredValues(string text, float width, float height)
		{
			float charWidth = fontSize * 0.5f, lineHeight = fontSize;
			string plain = richText ? Regex.Replace(text ?? string.Empty, "<[^>]+>", string.Empty) : text ?? string.Empty;
			float widest = 0f;
			int lines = 0;
			foreach (string line in plain.Split('\n'))
			{
				float w = line.Length * charWidth;
				// A line wider than the width counts as ceil(w / width) lines, with no regard to
				// word breaks: at font size 36 a 10-character line is 180 wide, so a width of 100
				// gives 2 lines, 100 wide and 72 high.
				int wrapped = textWrappingMode == TextWrappingModes.Normal && width > 0f && w > width ? Mathf.CeilToInt(w / width) : 1;
				lines += wrapped;
				widest = Mathf.Max(widest, wrapped > 1 ? width : w);
			}
			return new Vector2(widest, lines * lineHeight);
		}

		public Vector2 GetPreferredValues() => GetPreferredValues(m_text, 0f, 0f);

		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
		public virtual float minWidth => 0f;
		public virtual float preferredWidth => GetPreferredValues().x;
		public virtual float flexibleWidth => -1f;
		public virtual float minHeight => 0f;
		public virtual float preferredHeight => GetPreferredValues(m_text, rectTransform != null ? rectTransform.rect.width : 0f, 0f).y;
		public virtual float flexibleHeight => -1f;
		public virtual int layoutPriority => 0;
	}

	public class TextMeshProUGUI : TMP_Text { }

	public class TextMeshPro : TMP_Text { }

	public static class TMP_TextUtilities
	{
		// No glyph geometry exists, so no position lies on a link.
		public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera) => -1;
	}

	public class TMP_InputField : Selectable, ISubmitHandler
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		[Serializable] public class SelectionEvent : UnityEvent<string> { }

		[SerializeField] protected string m_Text = string.Empty;
		private bool m_Focused;

		public TMP_Text textComponent { get; set; }
		public RectTransform textViewport { get; set; }
		public ContentType contentType { get; set; }
		public float pointSize { get; set; }
		public bool richText { get; set; } = true;
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public SubmitEvent onSubmit { get; set; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public SelectionEvent onSelect { get; set; } = new SelectionEvent();
		public SelectionEvent onDeselect { get; set; } = new SelectionEvent();

		public string text { get => m_Text; set => SetText(value, true); }
		public void SetTextWithoutNotify(string input) => SetText(input, false);

		private void SetText(string value, bool sendCallback)
		{
			value ??= string.Empty;
			if (m_Text == value) return;
			// A number field keeps only the characters it accepts, as typing would.
			if (contentType == ContentType.IntegerNumber || contentType == ContentType.DecimalNumber)
			{
				var kept = new System.Text.StringBuilder();
				foreach (char ch in value)
				{
					bool sep = ch == '.' || ch == ',';
					if (char.IsDigit(ch) || (ch == '-' && kept.Length == 0)
						|| (sep && contentType == ContentType.DecimalNumber && kept.ToString().IndexOfAny(new[] { '.', ',' }) < 0))
						kept.Append(ch);
				}
				value = kept.ToString();
			}
			m_Text = value;
			if (textComponent != null) textComponent.text = value;
			if (sendCallback) onValueChanged.Invoke(m_Text);
		}

		public override void OnSelect(BaseEventData eventData)
		{
			base.OnSelect(eventData);
			m_Focused = true;
			onSelect.Invoke(m_Text);
		}

		// Leaving the field ends the edit.
		public override void OnDeselect(BaseEventData eventData)
		{
			if (m_Focused)
			{
				m_Focused = false;
				onEndEdit.Invoke(m_Text);
			}
			onDeselect.Invoke(m_Text);
			base.OnDeselect(eventData);
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			if (!IsActive() || !IsInteractable()) return;
			onSubmit.Invoke(m_Text);
		}
	}

	public class TMP_Dropdown : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable]
		public class OptionData
		{
			public OptionData() { }
			public OptionData(string text) { this.text = text; }
			public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
			public string text { get; set; }
			public Sprite image { get; set; }
		}

		[Serializable] public class DropdownEvent : UnityEvent<int> { }

		[SerializeField] private int m_Value;
		private List<OptionData> m_Options = new List<OptionData>();

		public RectTransform template { get; set; }
		public TMP_Text captionText { get; set; }
		public TMP_Text itemText { get; set; }
		public float alphaFadeSpeed { get; set; } = 0.15f;
		public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
		public List<OptionData> options { get => m_Options; set { m_Options = value; RefreshShownValue(); } }

		public int value { get => m_Value; set => Set(value, true); }
		public void SetValueWithoutNotify(int input) => Set(input, false);

		// The value stays an index of the options; it does not change, nor notify, when there are none.
		private void Set(int input, bool sendCallback)
		{
			if (input == m_Value || m_Options.Count == 0) return;
			m_Value = Mathf.Clamp(input, 0, m_Options.Count - 1);
			RefreshShownValue();
			if (sendCallback) onValueChanged.Invoke(m_Value);
		}

		public void RefreshShownValue()
		{
			// Only the caption text is set; TMP_Dropdown also updates its caption image and can
			// show a placeholder.
			if (captionText != null)
				captionText.text = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value].text ?? string.Empty : string.Empty;
		}

		public void AddOptions(List<OptionData> options) { m_Options.AddRange(options); RefreshShownValue(); }
		public void AddOptions(List<string> options) { foreach (string s in options) m_Options.Add(new OptionData(s)); RefreshShownValue(); }
		public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }

		/// <summary>
		/// Clicks and submits do nothing here, whereas TMP_Dropdown opens its option list; the
		/// value changes only through value, SetValueWithoutNotify or ClearOptions.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData) { }
		public virtual void OnSubmit(BaseEventData eventData) { }
	}
}
