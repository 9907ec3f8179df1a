/*
 * Builds a TextMeshPro text element whose string comes from a delegate, with settings for font
 * size, alignment, wrapping, colour, outline and font style, plus an optional hover tooltip.
 * Callers either construct it directly or use the Label and Description presets. They may then
 * chain Tooltip or Bold, and finally call Attach, which reads every field at that moment. Attach
 * hands the text assignment to a Reaction, and the returned handle disposes that Reaction.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Brilemex.Components;

namespace Brilemex.Panels
{
    public sealed class TextPanel : IPanelBuilder
    {
        /// <summary>
        /// These are the shared defaults; Label raises the size to 14 (12 + 2), and Description
        /// keeps 12 but changes the alignment and wrapping.
        /// </summary>
        const int k_fontSize = 12;
        const TextAlignmentOptions k_alignment = TextAlignmentOptions.CaplineCenter;
        const TextWrappingModes k_wrap = TextWrappingModes.NoWrap;

        readonly Func<string> value;
        readonly int fontSize;
        readonly TextAlignmentOptions alignment;
        readonly TextWrappingModes wrap;
        readonly Color color;
        readonly bool outline;
        /// <summary>
        /// Unlike the other fields, tooltip and style can change after construction through Tooltip
        /// and Bold. The changes only reach the UI if they are made before Attach.
        /// </summary>
        string tooltip;
        FontStyles? style;

        public TextPanel(Func<string> value, int fontSize = k_fontSize, TextAlignmentOptions alignment = k_alignment, TextWrappingModes wrap = k_wrap, Color? color = null, bool outline = false, FontStyles? style = null)
        {
            this.value = value;
            this.fontSize = fontSize;
            this.alignment = alignment;
            this.wrap = wrap;
            // A null colour falls back to white.
            this.color = color ?? Color.white;
            this.outline = outline;
            this.style = style;
        }
        
        /// <summary>
        /// The string overload wraps the constant in a lambda, so both constructors store the same
        /// delegate type and Attach has only one path.
        /// </summary>
        public TextPanel(string value, int fontSize = k_fontSize, TextAlignmentOptions alignment = k_alignment, TextWrappingModes wrap = k_wrap, Color? color = null, bool outline = false, FontStyles? style = null)
            : this(() => value, fontSize, alignment, wrap, color, outline, style) {}

        public static TextPanel Label(string value) => new TextPanel(value, fontSize: k_fontSize + 2);
        public static TextPanel Label(Func<string> value) => new TextPanel(value, fontSize: k_fontSize + 2);
        /// <summary>
        /// Description is meant for multi-line text: it is top-left aligned and wraps normally,
        /// unlike Label's single centred line.
        /// </summary>
        public static TextPanel Description(string value) => new TextPanel(value, fontSize: k_fontSize, alignment: TextAlignmentOptions.TopLeft, wrap: TextWrappingModes.Normal);
        public static TextPanel Description(Func<string> value) => new TextPanel(value, fontSize: k_fontSize, alignment: TextAlignmentOptions.TopLeft, wrap: TextWrappingModes.Normal);

        public IPanelBuilder Tooltip(string value)
        {
            tooltip = value;
            return this;
        }

        /// <summary>
        /// Whatever style is passed replaces the one given to the constructor instead of being
        /// combined with it.
        /// </summary>
        public IPanelBuilder Bold(FontStyles style)
        {
            this.style = style;
            return this;
        }        

        public PanelHandle Attach(Transform parent, int index)
        {
            var go = new GameObject("Text");
            var rect = go.AddComponent<RectTransform>();
            rect.SetParent(parent, false);
            rect.SetSiblingIndex(index);
            var text = go.AddComponent<TextMeshProUGUI>();
            
            text.fontSize = fontSize;
            text.color = color;
            text.alignment = alignment;
            text.textWrappingMode = wrap;
            // Under the default NoWrap mode, text that does not fit is cut off with an ellipsis
            // rather than spilling out of the rect.
            text.overflowMode = TextOverflowModes.Ellipsis;
            // A null style becomes default(FontStyles), which is Normal.
            text.fontStyle = style ?? default;

            if (outline)
            {
                text.outlineColor = Color.black;
                text.outlineWidth = 0.2f;
            }
            
            // Only a null tooltip skips the hover component; an empty string still adds one.
            if (tooltip != null)
            {
                var hover = go.AddComponent<OnHoverPrefabTooltip>();
                hover.tooltipText = tooltip;
            }

            // The text is assigned by calling the delegate inside the Reaction, rather than once
            // here, so the value is read through the Reaction's execution.
            var effect = new Reaction(() => text.text = value(), graph: null, name: null)
            {
                DebugName = "Effect (Text)"
            };
            // Disposing the handle disposes the Reaction; the text object itself is passed to the
            // handle through its RectTransform.
            return new PanelHandle(rect, effect.Dispose);
        }
    }
}
