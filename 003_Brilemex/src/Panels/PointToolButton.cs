/*
 * Attaches a ButtonPanel and keeps its root Image tinted according to the selected() predicate,
 * through a Reaction that lives as long as the returned handle.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex.Panels
{
    /// <summary>
    /// A tool button: a ButtonPanel whose icon is tinted white while its tool is the selected one.
    /// </summary>
    public sealed class PointToolButton : IPanelBuilder, IDisposable
    {
        private readonly string icon;
        private readonly string tooltip;
        private readonly Func<bool> selected;
        private readonly Action action;
        private readonly InputHandlers.IHotkeySection hotkey;

        public PointToolButton(string icon, string tooltip, Func<bool> selected, Action action, InputHandlers.IHotkeySection hotkey = null)
        {
            this.icon = icon;
            this.tooltip = tooltip;
            this.selected = selected;
            this.action = action;
            this.hotkey = hotkey;
        }

        public PanelHandle Attach(Transform parent, int siblingIndex)
        {
            // The button is built with the icon, tooltip, action and hotkey; its last two
            // arguments are left null.
            var button = new ButtonPanel(icon, tooltip, action, hotkey, null, null).Attach(parent, siblingIndex);
            var image = button.Root.GetComponent<Image>();
            // Selected shows full white. Otherwise the icon uses 205 of 255 per channel, about
            // 0.8, which dims it.
            var highlight = new Reaction(() => { image.color = selected() ? Color.white : (Color)new Color32(205, 205, 205, 255); }, null, null);
            // The handle keeps the button's root, and its cleanup disposes the highlight reaction.
            return new PanelHandle(button.Root, highlight.Dispose);
        }
    }
}
