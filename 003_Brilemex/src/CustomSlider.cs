/*
 * Keeps a Slider and a TMP input field showing the same value within minValue..maxValue.
 * RefreshView applies the serialized settings to both controls. Moving the slider rewrites the
 * field text, and a finished field edit is parsed, clamped and pushed back into the slider.
 * DraggingBegan and DraggingEnded fire around pointer drags and also around field edits, so
 * subscribers see each change as a begin/end pair. Listeners are attached in OnEnable and removed
 * in OnDisable.
 */
using System;
using System.Globalization;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brilemex {
    public sealed class CustomSlider : MonoBehaviour, IBeginDragHandler, IEndDragHandler {
        public TMP_InputField ValueInput;
        public Slider ValueSlider;

        [SerializeField] bool inputFieldInteractable;

        [SerializeField] float maxValue;

        [SerializeField] TMP_Text maxValueText;

        [SerializeField] float minValue;

        [SerializeField] TMP_Text minValueText;

        [SerializeField] float startValue;

        [SerializeField] TMP_Text textValue;

        [Header("Set up settings")]
        [SerializeField] string variableName;

        [SerializeField] bool wholeNumbers;

        /// <summary>
        /// Field text saved when the field is selected, and restored if the edit ends with empty or
        /// unparsable text.
        /// </summary>
        string _oldValue = "";

        [CanBeNull] public event Action<float> DraggingBegan;

        [CanBeNull] public event Action<float> DraggingEnded;

        public void OnBeginDrag(PointerEventData eventData) {
            DraggingBegan?.Invoke(ValueSlider.value);
        }

        public void OnEndDrag(PointerEventData eventData) {
            DraggingEnded?.Invoke(ValueSlider.value);
        }

        [Availability(StepKind.Step2, LogLevel.Info)]
        public void RefreshView() {
            // Setup UI elementes
            gameObject.name = variableName;
            textValue.text = variableName;
            minValueText.text = minValue.ToString(CultureInfo.CurrentCulture);
            maxValueText.text = maxValue.ToString(CultureInfo.CurrentCulture);

            // Setup value selider
            ValueSlider.wholeNumbers = wholeNumbers;
            ValueSlider.minValue = minValue;
            ValueSlider.maxValue = maxValue;
            // This is set after wholeNumbers and the range, so the slider clamps startValue into
            // the range and rounds it when wholeNumbers is on. For example, with a range of 0..10,
            // a startValue of 12 leaves the slider at 10.
            ValueSlider.value = startValue;

            // Setup input field
            ValueInput.interactable = inputFieldInteractable;
            ValueInput.contentType = wholeNumbers ? TMP_InputField.ContentType.IntegerNumber : TMP_InputField.ContentType.DecimalNumber;
            ValueInput.text = startValue.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Moves the slider without firing onValueChanged, so the field text is updated by hand
        /// afterwards. With wholeNumbers, the int cast truncates toward zero: 3.7 becomes 3 and
        /// -2.5 becomes -2.
        /// </summary>
        public void SetSliderValue(float valueOfSliderFinger) {
            if (ValueSlider.wholeNumbers) {
                ValueSlider.SetValueWithoutNotify((int) valueOfSliderFinger);
            }
            else {
                ValueSlider.SetValueWithoutNotify(valueOfSliderFinger);
            }

            // Will update the text
            OnSliderValueChangeHandler(ValueSlider.value);
        }

        void OnDisable() {
            // Clear added listener on slider when slider value changed
            ValueSlider.onValueChanged.RemoveListener(OnSliderValueChangeHandler);

            // Clear added listener on input field on selected and end edit
            ValueInput.onSelect.RemoveListener(InputHandlers.OnSearchSelected);
            ValueInput.onEndEdit.RemoveListener(InputHandlers.NotifyClipNameChanged);

            // Remove event listener for OnValueSelected (TMP_InputField)
            ValueInput.onSelect.RemoveListener(OnInputFieldSelect);

            // Remove event listener for OnValueEndEdit (TMP_InputField)
            ValueInput.onEndEdit.RemoveListener(OnInputFieldChangeHandler);
        }

        void OnEnable() {
            // Setup event listener on slider on value changed
            ValueSlider.onValueChanged.AddListener(OnSliderValueChangeHandler);
            // Syncs the field text with the current slider value right away, because no change
            // event arrives until the slider moves.
            OnSliderValueChangeHandler(ValueSlider.value);

            // Add shared listeners on input field on selected and end edit
            ValueInput.onSelect.AddListener(InputHandlers.OnSearchSelected);
            ValueInput.onEndEdit.AddListener(InputHandlers.NotifyClipNameChanged);

            // Add event listener for OnValueSelected (TMP_InputField)
            ValueInput.onSelect.AddListener(OnInputFieldSelect);

            // Add event listener for OnValueEndEdit (TMP_InputField)
            ValueInput.onEndEdit.AddListener(OnInputFieldChangeHandler);
        }

        void OnInputFieldChangeHandler(string textString) {
            // Empty or unparsable text, judged with the current culture, brings back the text
            // saved on select.
            if (string.IsNullOrEmpty(textString) || !float.TryParse(textString, out float parsedValue)) {
                ValueInput.text = _oldValue;
            }
            else {
                // For example, with a range of 0..10, entering 15 gives 10. The text is written
                // before the slider value because assigning an unchanged value raises no
                // onValueChanged, so without this the field could keep showing 15.
                float clampedValue = Mathf.Clamp(parsedValue, minValue, maxValue);
                OnSliderValueChangeHandler(clampedValue);
                ValueSlider.value = clampedValue;
                DraggingEnded?.Invoke(clampedValue);
            }
        }

        void OnInputFieldSelect(string textString) {
            _oldValue = textString;

            // Invoke method to update from outside of this class
            DraggingBegan?.Invoke(ValueSlider.value);
        }

        /// <summary>
        /// Truncates rather than rounds: the value is scaled by 10^numberDecimals, floored and
        /// scaled back. To 3 places, 2.34567 gives 2.345, while -1.2345 gives -1.235 because Floor
        /// moves toward negative infinity.
        /// </summary>
        static double RoundTo(double value, int numberDecimals) {
            return Math.Floor(value * Math.Pow(10, numberDecimals)) / Math.Pow(10, numberDecimals);
        }

        void OnSliderValueChangeHandler(float valueOfSliderFinger) {
            // Formatted with the current culture, so the text parses back through the
            // culture-dependent TryParse in OnInputFieldChangeHandler.
            ValueInput.text = RoundTo(valueOfSliderFinger, 3).ToString(CultureInfo.CurrentCulture);
        }
    }
}
