/*
 * Builds a TMP_Dropdown control under a given parent and ties it to caller-supplied delegates for
 * the option count, option text, selected index, selection changes and an optional enabled state.
 * Attach creates the whole object tree in code: the clickable root with its caption and arrow,
 * then a hidden template that holds a scrolling list with one sample item. The delegate-driven
 * updates for options, selection and enabled state are each wrapped in a Reaction. The user's
 * picks go back through the setter, and the returned PanelHandle's dispose action ends those
 * reactions and the caption panel together.
 */
using System;

using TMPro;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Brilemex.Panels
{
    /// <summary>
    /// Holds only delegates and an optional width, so one builder can attach several dropdowns that
    /// read the same sources.
    /// </summary>
    public sealed class DropdownBuilder : IPanelBuilder
    {
        /// <summary>
        /// Called on every pass of the option-building loop, not once per rebuild.
        /// </summary>
        private readonly Func<int> count;
        /// <summary>
        /// Maps an option index to its display text and also produces the caption text for the
        /// current selection.
        /// </summary>
        private readonly Func<int, string> itemGetter;
        /// <summary>
        /// Supplies the selected index that is pushed into both the dropdown and the caption.
        /// </summary>
        private readonly Func<int> getter;
        /// <summary>
        /// Receives the index of the option the user picks.
        /// </summary>
        private readonly Action<int> setter;
        /// <summary>
        /// Optional: when null, no interactable reaction is created and the dropdown keeps the
        /// Selectable default of interactable.
        /// </summary>
        private readonly Func<bool> interactable;
        /// <summary>
        /// When set, becomes the caption's preferred width inside the root's horizontal layout.
        /// </summary>
        private readonly int? width;

        /// <summary>
        /// Only interactable and width may be left null, because Attach invokes the other four
        /// delegates without null checks.
        /// </summary>
        public DropdownBuilder(
            Func<int> count,
            Func<int, string> itemGetter,
            Func<int> getter,
            Action<int> setter,
            Func<bool> interactable = null,
            int? width = null)
        {
            this.count = count;
            this.itemGetter = itemGetter;
            this.getter = getter;
            this.setter = setter;
            this.interactable = interactable;
            this.width = width;
        }

        /// <summary>
        /// Builds the full control tree, wires the delegates and returns a handle whose root is the
        /// new control at sibling position index under parent.
        /// </summary>
        public PanelHandle Attach(Transform parent, int index)
        {
            GameObject root = new GameObject("Dropdown");
            RectTransform rect = root.AddComponent<RectTransform>();
            rect.SetParent(parent, false);
            rect.SetSiblingIndex(index);
            root.AddComponent<CanvasRenderer>();
            Image image = root.AddComponent<Image>();
            // The white sliced sprite lets the ColorBlock tint below decide the visible colour.
            image.sprite = Resources.Load<Sprite>("ButtonBackgroundWhite");
            image.type = Image.Type.Sliced;
            TMP_Dropdown dropdownComponent = root.AddComponent<TMP_Dropdown>();

            dropdownComponent.targetGraphic = image;
            // With a white sprite the tint colour is what shows, and a fadeDuration of 0 switches
            // states instantly. For example, hovering changes the grey from 77 to 111 at once.
            dropdownComponent.colors = new ColorBlock
            {
                normalColor = new Color32(77, 77, 77, 255),
                highlightedColor = new Color32(111, 111, 111, 255),
                pressedColor = new Color32(77, 77, 77, 255),
                selectedColor = new Color32(77, 77, 77, 255),
                disabledColor = new Color32(43, 43, 43, 255),
                colorMultiplier = 1,
                fadeDuration = 0,
            };
            // Navigation None stops keyboard and gamepad navigation from moving focus onto the
            // dropdown.
            dropdownComponent.navigation = new Navigation { mode = Navigation.Mode.None };
            // A zero fade speed shows and hides the open list without a fade.
            dropdownComponent.alphaFadeSpeed = 0;

            // Populate dropdown based on the count value
            var optionsEffect = new Reaction(
                () =>
                {
                    // Clearing first makes each run replace the list instead of appending to it.
                    // For example, a count of 3 yields options 0, 1 and 2, in the same order as
                    // the indices the setter later receives.
                    dropdownComponent.options.Clear();
                    for (int x = 0; x < count(); x++)
                    {
                        dropdownComponent.options.Add(new TMP_Dropdown.OptionData(itemGetter(x)));
                    }
                });

            // TMP_Dropdown passes the chosen option's index, which is forwarded unchanged.
            dropdownComponent.onValueChanged.AddListener(
                (int i) => setter(i));
            
            // SetValueWithoutNotify changes the selection without raising onValueChanged, so
            // pushing the getter's value does not call the setter back with that same value.
            var valueEffect = new Reaction(
                () => dropdownComponent.SetValueWithoutNotify(getter()));
            
            // Children keep their preferred sizes because expansion is off, with 10 units of side
            // padding and 10 units between children.
            HorizontalLayoutGroup layout = root.AddComponent<HorizontalLayoutGroup>();
            layout.childAlignment = TextAnchor.MiddleCenter;
            layout.childForceExpandWidth = false;
            layout.childForceExpandHeight = false;
            layout.padding.left = 10;
            layout.padding.right = 10;
            layout.padding.top = 0;
            layout.padding.bottom = 0;
            layout.spacing = 10;
            LayoutElement layoutElement = root.AddComponent<LayoutElement>();
            // Fixes the control's row height at 24.
            layoutElement.preferredHeight = 24;

            // The caption text comes from the selection: if getter returns 2, the caption shows
            // itemGetter(2).
            var captionPanelBuilder = new TextPanel(
                () => itemGetter(getter()),
                fontSize: 12,
                alignment: TextAlignmentOptions.Left | TextAlignmentOptions.Midline
            );
            PanelHandle captionPanel = captionPanelBuilder.Attach(rect, 0);
            LayoutUtility2.StretchToParent(captionPanel.Root, rect);

            if (width.HasValue)
            {
                captionPanel.Root.gameObject.AddComponent<LayoutElement>().preferredWidth = width.Value;
            }
            // Uses the TextMeshProUGUI on the caption panel's root as the dropdown's caption, so
            // TMP_Dropdown and the TextPanel write the same text component.
            dropdownComponent.captionText = captionPanel.Root.GetComponent<TextMeshProUGUI>();

            GameObject arrow = new GameObject("Arrow");
            RectTransform arrowRect = arrow.AddComponent<RectTransform>();
            LayoutUtility2.AnchorMiddleRight(arrowRect, rect);
            // Sits 5 units in from the right edge at 13 by 8, and the LayoutElement below repeats
            // that size for layout.
            arrowRect.anchoredPosition = new Vector2(-5, 0);
            arrowRect.sizeDelta = new Vector2(13, 8);

            arrow.AddComponent<CanvasRenderer>();
            Image arrowImage = arrow.AddComponent<Image>();
            arrowImage.sprite = Resources.Load<Sprite>("LargeDropdownArrow");
            LayoutElement arrowLayoutElement = arrow.AddComponent<LayoutElement>();
            arrowLayoutElement.preferredWidth = 13;
            arrowLayoutElement.preferredHeight = 8;

            // TMP_Dropdown builds the open list by copying the template, so the template starts
            // inactive and serves only as a pattern.
            GameObject template = new GameObject("Template");
            template.SetActive(false);
            template.AddComponent<CanvasRenderer>();
            RectTransform templateRect = template.AddComponent<RectTransform>();
            LayoutUtility2.AnchorBottomStretch(templateRect, rect);
            templateRect.anchoredPosition = new Vector2(0, 2);
            templateRect.sizeDelta = new Vector2(0, 150);

            LayoutElement templateLayout = template.AddComponent<LayoutElement>();
            // ignoreLayout keeps the root's HorizontalLayoutGroup from placing or sizing the
            // template, so its own anchors put it below the root at a height of 150.
            templateLayout.ignoreLayout = true;

            Image templateImage = template.AddComponent<Image>();
            templateImage.sprite = Resources.Load<Sprite>("ButtonBackgroundWhite");
            templateImage.type = Image.Type.Sliced;
            templateImage.color = new Color32(77, 77, 77, 255);

            DesktopScrollRect scrollRect = template.AddComponent<DesktopScrollRect>();
            scrollRect.horizontal = false;
            scrollRect.vertical = true;
            // Clamped movement without inertia makes the list stop exactly at its ends.
            scrollRect.movementType = ScrollRect.MovementType.Clamped;
            scrollRect.inertia = false;
            scrollRect.scrollSensitivity = 15;
            scrollRect.horizontalScrollbar = null;
            // AutoHideAndExpandViewport hides the scrollbar when all items fit and gives its width
            // to the viewport. A spacing of -3 lets the scrollbar overlap the viewport by 3 units.
            scrollRect.verticalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport;
            scrollRect.verticalScrollbarSpacing = -3;

            dropdownComponent.template = templateRect;

            GameObject viewport = new GameObject("Viewport");
            RectTransform viewportRect = viewport.AddComponent<RectTransform>();
            LayoutUtility2.StretchToParent(viewportRect, templateRect);

            viewport.AddComponent<CanvasRenderer>();
            Mask viewportMask = viewport.AddComponent<Mask>();
            // The mask clips children to the image's shape without drawing the image itself.
            viewportMask.showMaskGraphic = false;
            Image viewportImage = viewport.AddComponent<Image>();
            viewportImage.sprite = Resources.Load<Sprite>("ButtonBackgroundWhiteMask");
            viewportImage.type = Image.Type.Sliced;

            scrollRect.viewport = viewportRect;
            
            GameObject scrollbar = new GameObject("Scrollbar");
            RectTransform scrollbarRect = scrollbar.AddComponent<RectTransform>();
            LayoutUtility2.AnchorRightStretch(scrollbarRect, templateRect);
            scrollbarRect.anchoredPosition = new Vector2(0, 0);
            scrollbarRect.sizeDelta = new Vector2(10, 0);

            scrollbar.AddComponent<CanvasRenderer>();
            Scrollbar scrollbarComponent = scrollbar.AddComponent<Scrollbar>();
            scrollbarComponent.interactable = true;
            scrollbarComponent.transition = Selectable.Transition.ColorTint;
            scrollbarComponent.colors = new ColorBlock
            {
                normalColor = new Color32(255, 255, 255, 255),
                highlightedColor = new Color32(245, 245, 245, 255),
                pressedColor = new Color32(200, 200, 200, 255),
                selectedColor = new Color32(245, 245, 245, 255),
                disabledColor = new Color32(200, 200, 200, 128),
                colorMultiplier = 1,
                fadeDuration = 0,
            };
            scrollbarComponent.navigation = new Navigation { mode = Navigation.Mode.None };
            scrollbarComponent.direction = Scrollbar.Direction.BottomToTop;

            scrollRect.verticalScrollbar = scrollbarComponent;

            GameObject slidingArea = new GameObject("SlidingArea");
            RectTransform slidingAreaRect = slidingArea.AddComponent<RectTransform>();
            LayoutUtility2.StretchToParent(slidingAreaRect, scrollbarRect);
            slidingAreaRect.anchoredPosition = new Vector2(0, 0);
            slidingAreaRect.sizeDelta = new Vector2(0, 0);

            GameObject handle = new GameObject("Handle");
            RectTransform handleRect = handle.AddComponent<RectTransform>();
            handleRect.SetParent(slidingAreaRect, false);
            // Scrollbar sets the handle's anchors from its value and size, so a zero sizeDelta
            // makes the handle fill exactly its anchored range.
            handleRect.pivot = new Vector2(0, 1);
            handleRect.anchoredPosition = new Vector2(0, 0);
            handleRect.sizeDelta = new Vector2(0, 0);

            handle.AddComponent<CanvasRenderer>();
            Image handleImage = handle.AddComponent<Image>();
            handleImage.sprite = Resources.Load<Sprite>("ButtonBackgroundWhite");
            handleImage.type = Image.Type.Sliced;
            handleImage.color = new Color32(43, 43, 43, 168);

            scrollbarComponent.targetGraphic = handleImage;
            scrollbarComponent.handleRect = handleRect;

            GameObject content = new GameObject("Content");
            RectTransform contentRect = content.AddComponent<RectTransform>();
            LayoutUtility2.AnchorTopStretch(contentRect, viewportRect);
            // With horizontal stretch anchors and a centred pivot, a width delta of 2.5 and an x
            // offset of -1.25 keep the right edge in place and extend the left edge 2.5 units past
            // the viewport. The content height is 28.
            contentRect.anchoredPosition = new Vector2(-1.25f, 0);
            contentRect.sizeDelta = new Vector2(2.5f, 28);

            scrollRect.content = contentRect;

            GameObject item = new GameObject("Item");
            RectTransform itemRect = item.AddComponent<RectTransform>();
            LayoutUtility2.AnchorMiddleStretch(itemRect, contentRect);
            // Under the same anchoring, a width delta of -5 and an x offset of -2.5 keep the
            // item's left edge on the content's left edge and pull its right edge 5 units in.
            itemRect.anchoredPosition = new Vector2(-2.5f, 0);
            itemRect.sizeDelta = new Vector2(-5, 20);

            // TMP_Dropdown needs a Toggle on the template item. It copies this item once per
            // option and sets each copy's isOn to mark the selected one.
            Toggle itemToggle = item.AddComponent<Toggle>();
            itemToggle.interactable = true;
            itemToggle.transition = Selectable.Transition.ColorTint;
            itemToggle.colors = new ColorBlock
            {
                normalColor = new Color32(77, 77, 77, 255),
                highlightedColor = new Color32(111, 111, 111, 255),
                pressedColor = new Color32(77, 77, 77, 255),
                selectedColor = new Color32(77, 77, 77, 255),
                disabledColor = new Color32(43, 43, 43, 255),
                colorMultiplier = 1,
                fadeDuration = 0,
            };
            itemToggle.navigation = new Navigation { mode = Navigation.Mode.None };
            itemToggle.isOn = true;
            itemToggle.toggleTransition = Toggle.ToggleTransition.None;

            GameObject itemBackground = new GameObject("ItemBackground");
            LayoutUtility2.StretchToParent(itemBackground.AddComponent<RectTransform>(), itemRect);
            itemBackground.AddComponent<CanvasRenderer>();
            Image itemImage = itemBackground.AddComponent<Image>();
            itemImage.color = new Color32(245, 245, 245, 255);
            // The image stays the toggle's tint target, but while it is disabled the row draws no
            // background fill of its own.
            itemImage.enabled = false;

            itemToggle.targetGraphic = itemImage;

            GameObject itemCheckmark = new GameObject("ItemCheckmark");
            RectTransform itemCheckmarkRect = itemCheckmark.AddComponent<RectTransform>();
            LayoutUtility2.AnchorMiddleLeft(itemCheckmarkRect, itemRect);
            itemCheckmarkRect.anchoredPosition = new Vector2(5, 0);
            itemCheckmarkRect.sizeDelta = new Vector2(10.5f, 12);

            itemCheckmark.AddComponent<CanvasRenderer>();
            Image itemCheckmarkImage = itemCheckmark.AddComponent<Image>();
            itemCheckmarkImage.sprite = Resources.Load<Sprite>("DropdownCheckmark");

            // The checkmark is the toggle graphic, so it shows only on the copy whose isOn is set.
            itemToggle.graphic = itemCheckmarkImage;

            GameObject itemLabel = new GameObject("ItemLabel");
            RectTransform itemLabelRect = itemLabel.AddComponent<RectTransform>();
            LayoutUtility2.StretchToParent(itemLabelRect, itemRect);
            itemLabelRect.anchoredPosition = new Vector2(10, 0);
            // Under stretch anchors and a centred pivot, an offset of 10 with a width delta of -20
            // moves the left edge in by 20 past the checkmark and leaves the right edge where it
            // was.
            itemLabelRect.sizeDelta = new Vector2(-20, 0);

            itemLabel.AddComponent<CanvasRenderer>();
            TextMeshProUGUI itemLabelText = itemLabel.AddComponent<TextMeshProUGUI>();
            itemLabelText.fontSize = 12;
            itemLabelText.alignment = TextAlignmentOptions.Left | TextAlignmentOptions.Midline;
            // Option text too long for the row is cut off with an ellipsis.
            itemLabelText.overflowMode = TextOverflowModes.Ellipsis;

            // TMP_Dropdown writes each option's text into this label's copy in the corresponding
            // item.
            dropdownComponent.itemText = itemLabelText;

            Reaction interactableEffect = null;
            // The enabled state is only driven when a delegate was supplied.
            if (interactable != null)
            {
                interactableEffect = new Reaction(
                    () => dropdownComponent.interactable = interactable());
            }

            // The dispose action ends the reactions and the caption panel. It uses ?. because
            // interactableEffect stays null when no interactable delegate was given.
            return new PanelHandle(
                rect,
                () =>
                {
                    optionsEffect.Dispose();
                    interactableEffect?.Dispose();
                    valueEffect.Dispose();
                    captionPanel.Dispose();
                });
        }
    }
}
