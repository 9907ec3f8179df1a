/*
 * Lays out child panels top to bottom inside a VerticalLayoutGroup. Alignment, spacing and the
 * optional background are fixed at construction, while padding comes from chained setters. Attach
 * creates the container, then a Reaction that fetches the child builders and gives each child its
 * own Reaction. Each child computes its sibling index from a shared flag array that marks which
 * earlier children produced a root. The handle returned by Attach disposes the outer Reaction,
 * whose cleanup disposes the child Reactions and then the child builders.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex.Panels
{
    public sealed class VerticalStackBuilder : IPanelBuilder
    {
        private readonly Func<IPanelBuilder[]> _children;
        private readonly TextAnchor _alignment;
        private readonly float _spacing;
        private readonly Color? _backgroundColor;
        /// <summary>
        /// Padding is 10 on each side until a setter changes it.
        /// </summary>
        private int _paddingLeft = 10;
        private int _paddingRight = 10;
        private int _paddingTop = 10;
        private int _paddingBottom = 10;
        
        public VerticalStackBuilder(Func<IPanelBuilder[]> children, TextAnchor alignment = TextAnchor.UpperCenter, float spacing = 10f, Color? backgroundColor = null)
        {
            _children = children;
            _alignment = alignment;
            _spacing = spacing;
            _backgroundColor = backgroundColor;
        }

        /// <summary>
        /// Each setter returns this so calls can be chained. Attach copies the padding into the
        /// layout group once, so a setter called after Attach does not change a group that already
        /// exists.
        /// </summary>
        public VerticalStackBuilder SetPaddingLeft(int padding)
        {
            _paddingLeft = padding;
            return this;
        }

        public VerticalStackBuilder SetPaddingRight(int a)
        {
            _paddingRight = a;
            return this;
        }

        public VerticalStackBuilder SetPaddingTop(int padding)
        {
            _paddingTop = padding;
            return this;
        }

        public VerticalStackBuilder SetPaddingBottom(int a)
        {
            _paddingBottom = a;
            return this;
        }

        public VerticalStackBuilder SetHorizontalPadding(int padding)
        {
            _paddingLeft = padding;
            _paddingRight = padding;
            return this;
        }

        public VerticalStackBuilder SetVerticalPadding(int padding)
        {
            _paddingTop = padding;
            _paddingBottom = padding;
            return this;
        }

        public VerticalStackBuilder SetPadding(int padding)
        {
            _paddingLeft = padding;
            _paddingRight = padding;
            _paddingTop = padding;
            _paddingBottom = padding;
            return this;
        }

        public PanelHandle Attach(Transform a, int b)
        {
            GameObject d = new GameObject("VStack");
            RectTransform transform = d.AddComponent<RectTransform>();
            transform.SetParent(a, false);
            transform.SetSiblingIndex(b);
            VerticalLayoutGroup g = d.AddComponent<VerticalLayoutGroup>();
            // The group sizes each child from that child's own layout values without stretching it
            // into leftover space. A child whose LayoutElement has a flexible size still grows.
            g.childForceExpandWidth = false;
            g.childForceExpandHeight = false;
            g.childControlWidth = true;
            g.childControlHeight = true;
            g.childAlignment = _alignment;
            g.spacing = _spacing;
            g.padding.left = _paddingLeft;
            g.padding.right = _paddingRight;
            g.padding.top = _paddingTop;
            g.padding.bottom = _paddingBottom;
            // A background Image is added only when a color was passed.
            if (_backgroundColor is Color e)
            {
                d.AddComponent<Image>().color = e;
            }
            Reaction effect = new Reaction(() =>
            {
                // The builder array is fetched once per run of this Reaction and kept for the
                // cleanup below.
                IPanelBuilder[] childBuilders = _children();
                Reaction[] childEffects = new Reaction[childBuilders.Length];
                bool[] exists = new bool[childBuilders.Length];
                for (int c = 0; c < childBuilders.Length; c++)
                {
                    // Copies the loop counter so each closure keeps its own index. Capturing c
                    // directly would give every closure the value c has when the loop ends.
                    int childIndex = c;
                    childEffects[childIndex] = new Reaction(() =>
                    {
                        // h counts only earlier children that attached a root, so a child that
                        // produced none takes no slot. For example, if child 0 has a root and
                        // child 1 does not, child 2 is placed at index 1.
                        int h = 0;
                        for (int i = 0; i < childIndex; i++)
                        {
                            if (exists[i]) h++;
                        }
                        PanelHandle childPanel = childBuilders[childIndex].Attach(transform, h);
                        if (childPanel.Root != null)
                        {
                            RectTransform k = childPanel.Root;
                            k.name += $" ({h})";
                        }
                        // The flag is set after Attach so that later children's index counts
                        // include this child.
                        exists[childIndex] = childPanel.Root != null;
                        return childPanel.Dispose;
                    }, null, null);
                }
                return () =>
                {
                    // Child Reactions are disposed first, then the builders that created their
                    // panels.
                    foreach (Reaction p in childEffects) p.Dispose();
                    foreach (IPanelBuilder o in childBuilders) o.Dispose();
                };
            }, null, null);
            // Disposing this handle disposes the outer Reaction and with it the whole child tree.
            return new PanelHandle(transform, effect.Dispose);
        }
    }
}
