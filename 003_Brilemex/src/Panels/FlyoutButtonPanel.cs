/*
 * Builds a horizontal row that holds a caller-supplied button and a narrow arrow button that opens
 * and closes a flyout. Visibility lives in one StateCell<bool> that starts false. The arrow's
 * press flips it, FlyoutToggle gets a getter and setter over it, and the arrow icon reads it to
 * choose its rotation. The flyout content sits inside two FramedPanels: a dark inner fill inside a
 * lighter outer frame padded by 1, so the outer colour shows as a thin edge. The row is built once
 * in the constructor, and Attach only forwards to it.
 */
using System;
using Brilemex.Components;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex.Panels
{
    public sealed class FlyoutButtonPanel : IPanelBuilder
    {
        private readonly HorizontalStackPanel stack;

        /// <summary>
        /// Reads and writes go straight through to the flyoutVisible cell, so the arrow button,
        /// FlyoutToggle and the icon rotation all share one value.
        /// </summary>
        public bool FlyoutVisible
        {
            get => flyoutVisible.Value;
            set => flyoutVisible.Value = value;
        }

        /// <summary>
        /// Starts false, so the flyout stays hidden until it is first toggled; the name string is
        /// only a label passed to the cell.
        /// </summary>
        private readonly StateCell<bool> flyoutVisible = new StateCell<bool>(false, name: "WithFlyout.FlyoutVisible");

        public FlyoutButtonPanel(
            IPanelBuilder button,
            IPanelBuilder flyout,
            string tooltip,
            InputHandlers.IHotkeySection? hotkey = null
        )
        {
            // The array is created inside the lambda, so each call from HorizontalStackPanel
            // builds a fresh FlyoutToggle and frame chain. The caller's button is the same
            // instance every time and always comes first in the row order.
            stack = new HorizontalStackPanel(() =>
            {
                IPanelBuilder[] f =
                [
                    button,

                    // Flyout toggle (rotating arrow button and the menu it shows)
                    new FlyoutToggle(
                        new FlyoutButtonBuilder(
                            tooltip,
                            () => FlyoutVisible = !FlyoutVisible,
                            hotkey,
                            () => FlyoutVisible
                        ),
                        () => FlyoutVisible,
                        value => FlyoutVisible = value,
                        new FramedPanel(
                            new FramedPanel(
                                flyout,
                                float.PositiveInfinity,
                                float.PositiveInfinity,
                                TextAnchor.MiddleCenter,
                                new Color32(21, 21, 21, 255),
                                null
                            ),
                            float.PositiveInfinity,
                            float.PositiveInfinity,
                            TextAnchor.MiddleCenter,
                            new Color32(73, 73, 73, 255),
                            null
                        ).WithPadding(1),
                        TextAnchor.LowerCenter
                    ),
                ];

                return f;
            }, TextAnchor.MiddleCenter, 0f, null).WithPadding(0);
        }

        public PanelHandle Attach(Transform parent, int siblingIndex)
        {
            return stack.Attach(parent, siblingIndex);
        }

        private sealed class FlyoutButtonBuilder(
            string tooltip,
            Action pressed,
            InputHandlers.IHotkeySection? hotkey,
            Func<bool> rotate
        ) : IPanelBuilder
        {
            /// <summary>
            /// With a hotkey, its primary keys are appended in parentheses: tooltip "Layers" with
            /// keys "Ctrl+L" becomes "Layers (Ctrl+L)". Without a hotkey the tooltip is used
            /// unchanged. The text is computed once, when the builder is constructed.
            /// </summary>
            private readonly string tooltipText = hotkey != null ? string.Concat(tooltip, " (", hotkey.GetKeysPrimary(), ")") : tooltip;
            private readonly Action pressedAction = pressed;
            private readonly InputHandlers.IHotkeySection? hotkeySection = hotkey;
            private readonly Func<bool> rotateIcon = rotate;

            public PanelHandle Attach(
                Transform parent,
                int siblingIndex
            )
            {
                // Panel root
                GameObject panelObj = new("FlyoutButton");
                RectTransform panelRect = panelObj.AddComponent<RectTransform>();
                panelRect.SetParent(parent, false);
                panelRect.SetSiblingIndex(siblingIndex);

                panelObj.AddComponent<CanvasRenderer>();

                ButtonComponent buttonComponent = panelObj.AddComponent<ButtonComponent>();

                // Navigation mode None keeps keyboard or controller navigation from landing on
                // this button.
                buttonComponent.navigation = new Navigation
                {
                    mode = Navigation.Mode.None,
                };

                // A null action is skipped rather than subscribed to Pressed.
                if (pressedAction != null)
                {
                    buttonComponent.Pressed += pressedAction;
                }

                buttonComponent.Behavior = hotkeySection;

                LayoutElement panelLayout = panelObj.AddComponent<LayoutElement>();
                // The minimum of 18 wide by 24 tall matches the icon size set below.
                panelLayout.minWidth = 18f;
                panelLayout.minHeight = 24f;

                // Attach tooltip
                OnHoverPrefabTooltip panelTooltip = panelObj.AddComponent<OnHoverPrefabTooltip>();
                panelTooltip.tooltipText = tooltipText;

                // Create child: Icon
                GameObject bgObj = new("Icon");
                RectTransform bgRect = bgObj.AddComponent<RectTransform>();
                bgRect.SetParent(panelObj.transform, false);

                bgObj.AddComponent<CanvasRenderer>();

                bgRect.anchorMin = new Vector2(.5f, .5f);
                bgRect.anchorMax = new Vector2(.5f, .5f);
                bgRect.pivot = new Vector2(.5f, .5f);
                bgRect.anchoredPosition = new Vector2(0, 0);

                Image bgImage = bgObj.AddComponent<Image>();
                bgImage.sprite = Resources.Load<Sprite>("DropdownArrow");
                // The anchors and pivot above center the arrow on its parent, and this line gives
                // it a fixed 18 by 24 size.
                bgImage.rectTransform.sizeDelta = new Vector2(18f, 24f);

                LayoutElement bgLayout = panelObj.AddComponent<LayoutElement>();
                bgLayout.preferredWidth = 13f;
                bgLayout.preferredHeight = 8f;

                // Points the button's colour tint at the arrow image, so the ColorBlock below
                // recolours the icon; fadeDuration 0 makes each change immediate.
                buttonComponent.targetGraphic = bgImage;

                buttonComponent.colors = new ColorBlock
                {
                    normalColor = new Color32(205, 205, 205, 255),
                    highlightedColor = new Color32(255, 255, 255, 255),
                    pressedColor = new Color32(205, 205, 205, 255),
                    selectedColor = new Color32(255, 255, 255, 255),
                    disabledColor = new Color32(100, 100, 100, 255),
                    colorMultiplier = 1f,
                    fadeDuration = 0f,
                };

                return new PanelHandle(
                    panelRect,
                    new Reaction(
                        action: () =>
                        {
                            // Turns the arrow 180 degrees about Z while rotateIcon returns true,
                            // which here means while the flyout is visible, and resets it
                            // otherwise. The Reaction's Dispose becomes the handle's cleanup.
                            bgRect.localRotation = rotateIcon() ? Quaternion.Euler(0, 0, 180) : Quaternion.Euler(0, 0, 0);
                        }
                    ).Dispose
                );
            }
        }
    }
}
