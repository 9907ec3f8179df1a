/*
 * Builds a slider row with an editable number field riding on its handle, both bound to a float
 * through a getter and setter pair. Dragging the slider calls the setter directly, and finishing
 * an edit in the field parses the text and calls the setter. A Reaction reads the getter and
 * writes the value back into both controls. The returned PanelHandle carries that Reaction's
 * Dispose, so disposing the handle ends the binding.
 */
using System;
using System.Globalization;
using Brilemex;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brilemex.Panels;

public sealed class SliderBuilder : IPanelBuilder, IDisposable
{
    /// <summary>
    /// Read by the Reaction and when input is rejected. The setter receives every slider change and
    /// every accepted edit.
    /// </summary>
    private readonly Func<float> valueGetter;
    private readonly Action<float> valueSetter;

    private readonly float minValue;
    private readonly float maxValue;
    private readonly bool wholeNumbers;

    public SliderBuilder(Func<float> valueGetter, Action<float> valueSetter, float minValue, float maxValue)
        : this(valueGetter, valueSetter, minValue, maxValue, false)
    {
    }

    public SliderBuilder(Func<float> valueGetter, Action<float> valueSetter, float minValue, float maxValue, bool wholeNumbers)
    {
        this.valueGetter = valueGetter;
        this.valueSetter = valueSetter;
        this.minValue = minValue;
        this.maxValue = maxValue;
        this.wholeNumbers = wholeNumbers;
    }

    /// <summary>
    /// parentIndex puts the new root at that sibling position under parent, so builders attached in
    /// sequence keep their order.
    /// </summary>
    public PanelHandle Attach(Transform parent, int parentIndex)
    {
        var go = new GameObject("Slider");
        var goRT = go.AddComponent<RectTransform>();
        goRT.SetParent(parent, false);
        goRT.SetSiblingIndex(parentIndex);
        // Stretched across the parent's bottom edge. With a 300-wide parent, sizeDelta -50 gives a
        // 250-wide, 20-high bar whose bottom sits 5 units up.
        goRT.anchorMin = new Vector2(0, 0);
        goRT.anchorMax = new Vector2(1, 0);
        goRT.pivot = new Vector2(0.5f, 0);
        goRT.anchoredPosition = new Vector2(0, 5);
        goRT.sizeDelta = new Vector2(-50, 20);

        var slider = go.AddComponent<Slider>();
        slider.navigation = new Navigation { mode = Navigation.Mode.None };
        slider.direction = Slider.Direction.LeftToRight;
        slider.minValue = this.minValue;
        slider.maxValue = this.maxValue;
        slider.wholeNumbers = this.wholeNumbers;
        slider.colors = new ColorBlock()
        {
            normalColor = new Color32(255, 255, 255, 255),
            highlightedColor = new Color32(245, 245, 245, 255),
            pressedColor = new Color32(200, 200, 200, 255),
            selectedColor = new Color32(245, 245, 245, 255),
            disabledColor = new Color32(200, 200, 200, 128),
            colorMultiplier = 1,
            fadeDuration = 0
        };

        // Lets a parent layout group stretch the row horizontally, but never below 80 by 24.
        var goLayoutElement = go.AddComponent<LayoutElement>();
        goLayoutElement.minWidth = 80;
        goLayoutElement.minHeight = 24;
        goLayoutElement.flexibleWidth = 1;

        go.AddComponent<CanvasRenderer>();

        var background = new GameObject("Background");
        var backgroundRT = background.AddComponent<RectTransform>();
        backgroundRT.SetParent(goRT, false);
        backgroundRT.anchorMin = new Vector2(0, 0);
        backgroundRT.anchorMax = new Vector2(1, 1);
        backgroundRT.pivot = new Vector2(0.5f, 0.5f);
        backgroundRT.anchoredPosition = new Vector2(0, 0);
        backgroundRT.sizeDelta = new Vector2(0, 0);

        background.AddComponent<CanvasRenderer>();
        var backgroundImage = background.AddComponent<Image>();
        backgroundImage.sprite = Resources.Load<Sprite>("ButtonBackgroundWhite");
        backgroundImage.type = Image.Type.Sliced;
        backgroundImage.color = new Color32(10, 10, 10, 255);

        var handleSlideArea = new GameObject("HandleSlideArea");
        var handleSlideAreaRT = handleSlideArea.AddComponent<RectTransform>();
        handleSlideAreaRT.SetParent(goRT, false);
        handleSlideAreaRT.anchorMin = new Vector2(0, 0);
        handleSlideAreaRT.anchorMax = new Vector2(1, 1);
        handleSlideAreaRT.pivot = new Vector2(0.5f, 0.5f);
        handleSlideAreaRT.anchoredPosition = new Vector2(-0.5f, 0);
        // The slide area is 33 narrower than the slider, so a 250-wide slider gives 217. The
        // Slider moves the 35-wide handle's x anchors to the normalized value, so the handle
        // overhangs the track ends only slightly at minimum and maximum.
        handleSlideAreaRT.sizeDelta = new Vector2(-33, 0);

        var handle = new GameObject("Handle");
        var handleRT = handle.AddComponent<RectTransform>();
        handleRT.SetParent(handleSlideAreaRT, false);
        handleRT.anchorMin = new Vector2(0, 0);
        handleRT.anchorMax = new Vector2(0, 1);
        handleRT.pivot = new Vector2(0.5f, 0.5f);
        handleRT.anchoredPosition = new Vector2(0, 0);
        handleRT.sizeDelta = new Vector2(35, 0);

        handle.AddComponent<CanvasRenderer>();
        var handleImage = handle.AddComponent<Image>();
        handleImage.sprite = Resources.Load<Sprite>("ButtonBackgroundWhite");
        handleImage.type = Image.Type.Sliced;
        handleImage.color = new Color32(37, 37, 40, 255);

        slider.targetGraphic = handleImage;

        var inputFieldGO = new GameObject("InputField (TMP)");
        var inputFieldRT = inputFieldGO.AddComponent<RectTransform>();
        // Parented to the handle, so the number shown travels with the handle as it is dragged.
        inputFieldRT.SetParent(handleRT, false);
        inputFieldRT.anchorMin = new Vector2(0, 0);
        inputFieldRT.anchorMax = new Vector2(1, 1);
        inputFieldRT.pivot = new Vector2(0.5f, 0.5f);
        inputFieldRT.anchoredPosition = new Vector2(0, 0);
        inputFieldRT.sizeDelta = new Vector2(0, 0);

        var inputField = inputFieldGO.AddComponent<TMP_InputField>();

        inputField.navigation = new Navigation { mode = Navigation.Mode.None };
        inputField.contentType = wholeNumbers ? TMP_InputField.ContentType.IntegerNumber : TMP_InputField.ContentType.DecimalNumber;
        inputField.richText = false;
        inputField.transition = Selectable.Transition.None;

        var inputFieldText = new GameObject("TextViewport");
        var inputFieldTextRT = inputFieldText.AddComponent<RectTransform>();
        inputFieldTextRT.SetParent(inputFieldRT, false);
        inputFieldTextRT.anchorMin = new Vector2(0, 0);
        inputFieldTextRT.anchorMax = new Vector2(1, 1);
        inputFieldTextRT.pivot = new Vector2(0.5f, 0.5f);
        inputFieldTextRT.anchoredPosition = new Vector2(-3.395f, 0);
        inputFieldTextRT.sizeDelta = new Vector2(6.79f, 0);

        // Negative padding grows the masked area by 8 horizontally and 5 vertically before text is
        // clipped.
        inputFieldText.AddComponent<RectMask2D>().padding = new Vector4(-8, -5, -8, -5);

        var textGO = new GameObject("Text");
        var textGORT = textGO.AddComponent<RectTransform>();
        textGORT.SetParent(inputFieldTextRT, false);
        textGORT.anchorMin = new Vector2(0, 0);
        textGORT.anchorMax = new Vector2(1, 1);
        textGORT.pivot = new Vector2(0.5f, 0.5f);
        textGORT.anchoredPosition = new Vector2(0, 0);
        textGORT.sizeDelta = new Vector2(-50, 0);

        textGO.AddComponent<CanvasRenderer>();
        var text = textGO.AddComponent<TextMeshProUGUI>();
        text.alignment = TextAlignmentOptions.Midline;

        inputField.textViewport = inputFieldTextRT;
        inputField.textComponent = text;
        inputField.pointSize = 12;

        slider.handleRect = handleRT;

        // The WithoutNotify calls keep this write-back from firing onEndEdit or onValueChanged,
        // which would call the setter again with the value just read. CurrentCulture is used here
        // and in parsing so text round-trips, for example "0,5" in a comma-decimal culture.
        var effectBindings = new Reaction(() =>
        {
            var currentValue = valueGetter();
            inputField.SetTextWithoutNotify(currentValue.ToString(CultureInfo.CurrentCulture));
            slider.SetValueWithoutNotify(currentValue);
        }, null, null);
        inputField.onSelect.AddListener(InputHandlers.OnSearchSelected);
        // Parsable text goes to the setter; otherwise the field is reset to the getter's value.
        // With wholeNumbers true, "3.5" fails the integer parse, skips the float branch and is
        // replaced.
        inputField.onEndEdit.AddListener(value =>
        {
            if (wholeNumbers && int.TryParse(value, NumberStyles.Integer, CultureInfo.CurrentCulture, out var v))
            {
                valueSetter(v);
            }
            else if (!wholeNumbers && float.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out var f))
            {
                valueSetter(f);
            }
            else
            {
                inputField.SetTextWithoutNotify(valueGetter().ToString(CultureInfo.CurrentCulture));
            }
            // Runs after every edit, receiving the raw text even when it was rejected.
            InputHandlers.NotifyClipNameChanged(value);
        });
        // Slider changes reach the setter unparsed, already clamped to the range and rounded when
        // wholeNumbers is set.
        slider.onValueChanged.AddListener(valueSetter.Invoke);

        return new PanelHandle(goRT, effectBindings.Dispose);
    }
}
