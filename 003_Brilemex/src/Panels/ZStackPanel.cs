/*
 * Lays out children on top of one another inside a single RectTransform driven by a
 * StackingLayoutGroup, with optional padding and an optional background colour. Padding is set
 * through chained With* calls before Attach, which copies the current values into the layout
 * group. Attach wraps child creation in an outer Reaction that calls the children factory, then
 * gives each builder its own inner Reaction that attaches it at its array index. Disposing the
 * returned handle disposes the outer Reaction.
 */
using System;
using Brilemex.Panels;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex.Panels
{
    public sealed class ZStackPanel(
        Func<IPanelBuilder[]> children,
        TextAnchor alignment = TextAnchor.MiddleCenter,
        Color? backgroundColor = null
    ) : IPanelBuilder
    {
        /// <summary>
        /// All four padding values default to 0 and are read only in Attach, so changing them later
        /// leaves panels that are already attached unchanged.
        /// </summary>
        private int paddingLeft;
        private int paddingRight;
        private int paddingTop;
        private int paddingBottom;

        public ZStackPanel WithPaddingLeft(int padding)
        {
            paddingLeft = padding;
            return this;
        }

        public ZStackPanel WithPaddingRight(int padding)
        {
            paddingRight = padding;
            return this;
        }

        public ZStackPanel WithPaddingTop(int padding)
        {
            paddingTop = padding;
            return this;
        }

        public ZStackPanel WithPaddingBottom(int padding)
        {
            paddingBottom = padding;
            return this;
        }

        public ZStackPanel WithHorizontalPadding(int leftAndRight)
        {
            paddingLeft = leftAndRight;
            paddingRight = leftAndRight;
            return this;
        }

        public ZStackPanel WithVerticalPadding(int topAndBottom)
        {
            paddingTop = topAndBottom;
            paddingBottom = topAndBottom;
            return this;
        }

        /// <summary>
        /// Overwrites every side, including values set earlier by the single-side or paired
        /// setters; whichever setter runs last wins.
        /// </summary>
        public ZStackPanel WithPadding(int paddingAll)
        {
            paddingLeft = paddingAll;
            paddingRight = paddingAll;
            paddingTop = paddingAll;
            paddingBottom = paddingAll;
            return this;
        }

        public PanelHandle Attach(
            Transform parent,
            int siblingIndex
        )
        {
            // Panel root
            GameObject panelObj = new("ZStack");
            RectTransform panelRect = panelObj.AddComponent<RectTransform>();

            // Layout → StackingLayoutGroup
            StackingLayoutGroup layoutGroup = panelObj.AddComponent<StackingLayoutGroup>();
            layoutGroup.childAlignment = alignment;
            layoutGroup.padding.left = paddingLeft;
            layoutGroup.padding.right = paddingRight;
            layoutGroup.padding.top = paddingTop;
            layoutGroup.padding.bottom = paddingBottom;

            // Passing false for worldPositionStays keeps the local layout values instead of
            // preserving the object's world position.
            panelRect.SetParent(parent, false);
            panelRect.SetSiblingIndex(siblingIndex);

            // Optional background
            if (backgroundColor != null)
            {
                Image bg = panelObj.AddComponent<Image>();
                bg.color = backgroundColor.Value;
            }

            // Effect
            Reaction effect = new Reaction(
                action: () =>
                {
                    // The factory is invoked inside the outer action, so each run of this action
                    // produces a new set of builders.
                    IPanelBuilder[] childBuilders = children();
                    Reaction[] childEffects = new Reaction[childBuilders.Length];

                    for (int i = 0; i < childBuilders.Length; i++)
                    {
                        // Copies the loop variable because the lambda runs later; capturing i
                        // directly would share one variable that ends equal to Length. The name
                        // string reads i at once, so it needs no copy.
                        int index = i;
                        childEffects[index] = new Reaction(
                            action: () =>
                            {
                                // Attaching at index puts each child at the sibling position that
                                // matches its array slot; for example, the third builder goes to
                                // sibling 2 and is renamed with " (2)".
                                PanelHandle childPanel = childBuilders[index].Attach(
                                    panelRect,
                                    index
                                );
                                childPanel.Root.name += $" ({index})";
                                return childPanel.Dispose;
                            },
                            name: $"Effect (ZStack attach child {i})"
                        );
                    }

                    // Cleanup disposes all child Reactions first, then the builders created by
                    // this run, each in array order.
                    return () =>
                    {
                        foreach (Reaction m in childEffects)
                        {
                            m.Dispose();
                        }

                        foreach (IPanelBuilder l in childBuilders)
                        {
                            l.Dispose();
                        }
                    };
                },
                name: "Effect (ZStack create builders)"
            );

            // Dispose → cleanup
            return new PanelHandle(
                panelRect,
                () =>
                {
                    effect.Dispose();
                }
            );
        }
    }
}
