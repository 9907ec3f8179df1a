/*
 * Extends the Unity slider with a TMP input field that mirrors its value and lets the user type a
 * new one, plus two text labels showing the range. Start, in play mode only, fills the labels,
 * sets the field's content type and wires the slider's and field's listeners, so slider moves
 * update the text and raise ValueChanged. Typing goes through OnInputSelected, which remembers the
 * current text, then OnInputEndEdit, which parses, clamps and assigns the value or restores that
 * remembered text. Drag callbacks and left-button pointer callbacks are re-raised as plain events.
 */
using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brilemex
{
	[ExecuteAlways]
	[RequireComponent(typeof(RectTransform))]
	public class CustomSlider2 : Slider, IBeginDragHandler, IEventSystemHandler, IEndDragHandler
	{
		[SerializeField]
		private bool inputInteractable;

		[SerializeField]
		private TMP_Text maxValueText;

		[SerializeField]
		private TMP_Text minValueText;

		[SerializeField]
		private TMP_InputField valueInputField;

		/// <summary>
		/// Text captured when the field gains focus; OnInputEndEdit puts it back when the edit is
		/// empty or does not parse.
		/// </summary>
		private string previousText = "";

		public event Action DraggingBegan;

		public event Action DraggingEnded;

		public event Action PointerPressed;

		public event Action PointerReleased;

		public event Action<float> ValueChanged;

		public bool Interactable
		{
			get
			{
				return base.interactable;
			}
			// Keeps the slider and the typed-value field enabled together, whereas Start sets the
			// field from inputInteractable instead.
			set
			{
				base.interactable = value;
				valueInputField.interactable = value;
			}
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			if (IsInteractable())
			{
				DraggingBegan?.Invoke();
			}
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			if (IsInteractable())
			{
				DraggingEnded?.Invoke();
			}
		}

		public override void OnPointerDown(PointerEventData eventData)
		{
			// PointerPressed fires before the base slider handles the press, while PointerReleased
			// fires only after the base release handling has run.
			if (IsLeftClickAllowed(eventData))
			{
				PointerPressed?.Invoke();
			}
			base.OnPointerDown(eventData);
		}

		public override void OnPointerUp(PointerEventData eventData)
		{
			base.OnPointerUp(eventData);
			if (IsLeftClickAllowed(eventData))
			{
				PointerReleased?.Invoke();
			}
		}

		public override void SetValueWithoutNotify(float input)
		{
			// With wholeNumbers the int cast drops the fraction toward zero, so 2.7 and -2.7
			// become 2 and -2.
			base.SetValueWithoutNotify(base.wholeNumbers ? ((int)input) : input);
			UpdateInputText(input);
		}

		protected override void Start()
		{
			base.Start();
			// Start also runs in edit mode because of ExecuteAlways; returning here keeps the
			// listeners and label text from being set up in the editor.
			if (!Application.isPlaying)
			{
				return;
			}
			minValueText.text = base.minValue.ToString(CultureInfo.CurrentCulture);
			maxValueText.text = base.maxValue.ToString(CultureInfo.CurrentCulture);
			valueInputField.interactable = inputInteractable;
			valueInputField.contentType = (base.wholeNumbers ? TMP_InputField.ContentType.IntegerNumber : TMP_InputField.ContentType.DecimalNumber);
			base.onValueChanged.AddListener(OnSliderValueChanged);
			UpdateInputText(value);
			valueInputField.onSelect.AddListener(OnInputSelected);
			valueInputField.onEndEdit.AddListener(OnInputEndEdit);
		}

		private static double TruncateDecimals(double number, int digits)
		{
			// Floors rather than rounds: 1.23456 with 3 digits gives floor(1234.56)/1000 = 1.234,
			// and negatives move down, so -1.2345 gives -1.235.
			return Math.Floor(number * Math.Pow(10.0, digits)) / Math.Pow(10.0, digits);
		}

		private bool IsLeftClickAllowed(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable())
			{
				return eventData.button == PointerEventData.InputButton.Left;
			}
			return false;
		}

		private void UpdateInputText(float input)
		{
			valueInputField.text = TruncateDecimals(input, 3).ToString(CultureInfo.CurrentCulture);
		}

		private void OnSliderValueChanged(float newValue)
		{
			UpdateInputText(newValue);
			ValueChanged?.Invoke(newValue);
		}

		private void OnInputSelected(string text)
		{
			InputHandlers.OnSearchSelected(text);
			previousText = text;
			DraggingBegan?.Invoke();
		}

		private void OnInputEndEdit(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				valueInputField.text = previousText;
				return;
			}
			float parsed;
			if (!float.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out parsed))
			{
				valueInputField.text = previousText;
				return;
			}
			// Clamped to the slider range, so typing 15 with a range of 0 to 10 stores 10;
			// assigning value goes through the notifying setter, so OnSliderValueChanged and
			// ValueChanged follow when the value actually changes.
			float num = Mathf.Clamp(parsed, base.minValue, base.maxValue);
			UpdateInputText(num);
			value = num;
			DraggingEnded?.Invoke();
			InputHandlers.NotifyClipNameChanged(text);
		}
	}
}
