using System;
using Brilemex.Components;
using UnityEngine;

namespace Brilemex.Panels
{
    /// <summary>
    /// A hotkey without a button: an empty element whose HotkeyComponent runs the action when the
    /// hotkey is pressed and the condition, if any, holds.
    /// </summary>
    public sealed class HotkeyPanel : IPanelBuilder, IDisposable
    {
        private readonly InputHandlers.IHotkeySection hotkey;
        private readonly Action action;
        private readonly Func<bool> condition;

        public HotkeyPanel(InputHandlers.IHotkeySection hotkey, Action action, Func<bool> condition = null)
        {
            this.hotkey = hotkey;
            this.action = action;
            this.condition = condition;
        }

        public PanelHandle Attach(Transform parent, int siblingIndex)
        {
            var go = new GameObject("Hotkey");
            var rect = go.AddComponent<RectTransform>();
            rect.SetParent(parent, false);
            rect.SetSiblingIndex(siblingIndex);
            var component = go.AddComponent<HotkeyComponent>();
            component.Binding = hotkey;
            component.Condition = condition;
            component.Pressed += action;
            return new PanelHandle(rect);
        }
    }
}
