// Stand-in for the Unity engine: UnityEngine.UI selectables (Selectable, Button, Toggle, ToggleGroup, Slider, Scrollbar, ScrollRect, InputField); they keep their state and raise their events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor { get; set; }
		public Color highlightedColor { get; set; }
		public Color pressedColor { get; set; }
		public Color selectedColor { get; set; }
		public Color disabledColor { get; set; }
		public float colorMultiplier { get; set; }
		public float fadeDuration { get; set; }

		public static ColorBlock defaultColorBlock => new ColorBlock
		{
			normalColor = new Color32(255, 255, 255, 255),
			highlightedColor = new Color32(245, 245, 245, 255),
			pressedColor = new Color32(200, 200, 200, 255),
			selectedColor = new Color32(245, 245, 245, 255),
			disabledColor = new Color32(200, 200, 200, 128),
			colorMultiplier = 1f,
			fadeDuration = 0.1f
		};
	}

	[Serializable]
	public struct Navigation
	{
		[Flags]
		public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
		public Mode mode { get; set; }
		public static Navigation defaultNavigation => new Navigation { mode = Mode.Automatic };
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }

		[SerializeField] private bool m_Interactable = true;

		public Navigation navigation { get; set; } = Navigation.defaultNavigation;
		public Transition transition { get; set; } = Transition.ColorTint;
		public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
		public Graphic targetGraphic { get; set; }
		public bool interactable { get => m_Interactable; set => m_Interactable = value; }

		/// <summary>
		/// Unity also answers false when a parent CanvasGroup blocks interaction, but this stub
		/// reads only the flag.
		/// </summary>
		public virtual bool IsInteractable() => m_Interactable;

		public virtual void Select()
		{
			EventSystem es = EventSystem.current;
			if (es != null && !es.alreadySelecting) es.SetSelectedGameObject(gameObject);
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left && IsInteractable() && navigation.mode != Navigation.Mode.None)
				Select();
		}
		/// <summary>
		/// In this stub, pointer up, enter, exit, select and deselect change nothing. In Unity they
		/// track pointer and selection state and run the colour or sprite transition.
		/// </summary>
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
		public virtual void OnSelect(BaseEventData eventData) { }
		public virtual void OnDeselect(BaseEventData eventData) { }
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

		private void Press()
		{
			if (IsActive() && IsInteractable()) m_OnClick.Invoke();
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left) Press();
		}

		public virtual void OnSubmit(BaseEventData eventData) => Press();
	}

	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public enum ToggleTransition { None, Fade }
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] private bool m_IsOn;
		[SerializeField] private ToggleGroup m_Group;
		public ToggleTransition toggleTransition = ToggleTransition.Fade;
		public Graphic graphic;
		public ToggleEvent onValueChanged = new ToggleEvent();

		public ToggleGroup group
		{
			get => m_Group;
			set
			{
				if (m_Group != null) m_Group.UnregisterToggle(this);
				m_Group = value;
				if (m_Group != null && IsActive())
				{
					m_Group.RegisterToggle(this);
					if (m_IsOn) m_Group.NotifyToggleOn(this);
				}
			}
		}

		public bool isOn { get => m_IsOn; set => Set(value, true); }
		public void SetIsOnWithoutNotify(bool value) => Set(value, false);

		// As in Unity: a toggle of a group that may not be all off stays on, and turning one on turns the others off.
		private void Set(bool value, bool sendCallback)
		{
			if (m_IsOn == value) return;
			m_IsOn = value;
			if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
			{
				if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this, sendCallback);
				}
			}
			if (sendCallback) onValueChanged.Invoke(m_IsOn);
		}

		private void InternalToggle()
		{
			if (IsActive() && IsInteractable()) isOn = !isOn;
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left) InternalToggle();
		}

		public virtual void OnSubmit(BaseEventData eventData) => InternalToggle();

		protected override void OnEnable()
		{
			base.OnEnable();
			if (m_Group != null) { m_Group.RegisterToggle(this); if (m_IsOn) m_Group.NotifyToggleOn(this); }
		}

		protected override void OnDisable()
		{
			if (m_Group != null) m_Group.UnregisterToggle(this);
			base.OnDisable();
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		[SerializeField] private bool m_AllowSwitchOff;
		private readonly List<Toggle> m_Toggles = new List<Toggle>();
		public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }

		public void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
		public void UnregisterToggle(Toggle toggle) => m_Toggles.Remove(toggle);

		/// <summary>
		/// Unity throws when the toggle is not registered in the group, but this stub accepts any
		/// toggle.
		/// </summary>
		public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
		{
			foreach (Toggle t in m_Toggles.ToArray())
			{
				if (t == toggle) continue;
				if (sendCallback) t.isOn = false;
				else t.SetIsOnWithoutNotify(false);
			}
		}

		public bool AnyTogglesOn() => m_Toggles.Exists(t => t.isOn);
		public IEnumerable<Toggle> ActiveToggles() => m_Toggles.FindAll(t => t.isOn);
		public Toggle GetFirstActiveToggle() => m_Toggles.Find(t => t.isOn);
	}

	public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
	{
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] private float m_MinValue;
		[SerializeField] private float m_MaxValue = 1f;
		[SerializeField] private bool m_WholeNumbers;
		[SerializeField] protected float m_Value;
		[SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

		public RectTransform handleRect { get; set; }
		public Direction direction { get; set; }
		public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

		public float minValue { get => m_MinValue; set { if (m_MinValue != value) { m_MinValue = value; Set(m_Value); } } }
		public float maxValue { get => m_MaxValue; set { if (m_MaxValue != value) { m_MaxValue = value; Set(m_Value); } } }
		public bool wholeNumbers { get => m_WholeNumbers; set { if (m_WholeNumbers != value) { m_WholeNumbers = value; Set(m_Value); } } }
		public virtual float value { get => wholeNumbers ? Mathf.Round(m_Value) : m_Value; set => Set(value); }

		public virtual void SetValueWithoutNotify(float input) => Set(input, false);

		private float ClampValue(float input)
		{
			float v = Mathf.Clamp(input, minValue, maxValue);
			return wholeNumbers ? Mathf.Round(v) : v;
		}

		/// <summary>
		/// Unity's Set also moves the handle and fill to the new value, but this stub only stores
		/// it and raises the event.
		/// </summary>
		protected virtual void Set(float input, bool sendCallback = true)
		{
			float v = ClampValue(input);
			if (m_Value == v) return;
			m_Value = v;
			if (sendCallback) m_OnValueChanged.Invoke(v);
		}

		/// <summary>
		/// Dragging leaves the value unchanged here, unlike Unity, where the value follows the
		/// pointer.
		/// </summary>
		public virtual void OnDrag(PointerEventData eventData) { }
		public virtual void OnInitializePotentialDrag(PointerEventData eventData) => eventData.useDragThreshold = false;
	}

	public class Scrollbar : Selectable, IBeginDragHandler, IDragHandler, IInitializePotentialDragHandler
	{
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

		public RectTransform handleRect { get; set; }
		public Direction direction { get; set; }

		/// <summary>
		/// In this stub a Scrollbar has no value or size, and its drag handlers do nothing. Unity's
		/// move the handle and raise onValueChanged.
		/// </summary>
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData) { }
		public virtual void OnInitializePotentialDrag(PointerEventData eventData) => eventData.useDragThreshold = false;
	}

	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler, ICanvasElement, ILayoutElement, ILayoutGroup
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }
		public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport }
		[SerializeField] private Vector2 m_NormalizedPosition;
		public RectTransform content { get; set; }
		public RectTransform viewport { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public MovementType movementType { get; set; } = MovementType.Elastic;
		public bool inertia { get; set; } = true;
		public float scrollSensitivity { get; set; } = 1f;
		public Scrollbar horizontalScrollbar { get; set; }
		public Scrollbar verticalScrollbar { get; set; }
		public ScrollbarVisibility horizontalScrollbarVisibility { get; set; }
		public ScrollbarVisibility verticalScrollbarVisibility { get; set; }
		public float verticalScrollbarSpacing { get; set; }

		// Nothing is laid out, so the position is the value last set (0 to 1).
		public float verticalNormalizedPosition { get => m_NormalizedPosition.y; set => m_NormalizedPosition.y = value; }

		/// <summary>
		/// Drag and scroll events move no content here, unlike Unity's ScrollRect, which scrolls
		/// its content by them.
		/// </summary>
		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
		public virtual void OnScroll(PointerEventData data) { }

		public virtual void Rebuild(CanvasUpdate executing) { }
		public virtual void LayoutComplete() { }
		public virtual void GraphicUpdateComplete() { }
		protected void SetDirty() { if (IsActive()) LayoutRebuilder.MarkLayoutForRebuild(transform as RectTransform); }

		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
		public virtual float minWidth => -1f;
		public virtual float preferredWidth => -1f;
		public virtual float flexibleWidth => -1f;
		public virtual float minHeight => -1f;
		public virtual float preferredHeight => -1f;
		public virtual float flexibleHeight => -1f;
		public virtual int layoutPriority => -1;
		public virtual void SetLayoutHorizontal() { }
		public virtual void SetLayoutVertical() { }

		protected override void OnEnable() { base.OnEnable(); SetDirty(); }
		protected override void OnDisable() { base.OnDisable(); }
		protected override void OnRectTransformDimensionsChange() => SetDirty();
	}

	public class InputField : Selectable
	{
		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField] private string m_Text = string.Empty;
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

		public string text
		{
			get => m_Text;
			// Unity's setter also checks the text against the content type and character limit,
			// but this stub stores any string.
			set
			{
				value ??= string.Empty;
				if (m_Text == value) return;
				m_Text = value;
				onValueChanged.Invoke(m_Text);
			}
		}
	}
}
