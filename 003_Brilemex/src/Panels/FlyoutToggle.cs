/*
 * Attaches a button and ties a flyout to the visible() predicate. When the predicate holds, the
 * flyout is built under the button's Canvas and shown through FlyoutContainer. Hiding by the
 * container reports back through setVisible(false).
 */
using System;
using UnityEngine;

namespace Brilemex.Panels
{
    /// <summary>
    /// A button with a flyout: while visible() is true the flyout is built at the button's side
    /// and shown through FlyoutContainer; when the container hides it, setVisible(false) runs.
    /// </summary>
    public sealed class FlyoutToggle : IPanelBuilder, IDisposable
    {
        private readonly IPanelBuilder button;
        private readonly Func<bool> visible;
        private readonly Action<bool> setVisible;
        private readonly IPanelBuilder flyout;
        private readonly TextAnchor side;

        public FlyoutToggle(IPanelBuilder button, Func<bool> visible, Action<bool> setVisible, IPanelBuilder flyout, TextAnchor side = TextAnchor.LowerCenter)
        {
            this.button = button;
            this.visible = visible;
            this.setVisible = setVisible;
            this.flyout = flyout;
            this.side = side;
        }

        public PanelHandle Attach(Transform parent, int siblingIndex)
        {
            var buttonHandle = button.Attach(parent, siblingIndex);
            // The effect returns null while hidden. While shown, it returns a cleanup that hides
            // and disposes the flyout it built.
            var effect = new Reaction(() =>
            {
                if (!visible())
                {
                    return null;
                }
                // The flyout goes under the nearest Canvas above the button, or under the button's
                // parent when there is none, as that parent's first child.
                var canvas = buttonHandle.Root.GetComponentInParent<Canvas>();
                var flyoutHandle = flyout.Attach(canvas != null ? canvas.transform : parent, 0);
                // The flyout is placed at the button's world position. The container's hide
                // callback clears the caller's state, so visible() turns false.
                FlyoutContainer.Show(flyoutHandle.Root.gameObject, (Vector2)buttonHandle.Root.position, true, () => setVisible(false));
                return () =>
                {
                    // The container is hidden only if it still shows this flyout, so a different
                    // flyout shown since then stays up.
                    if (FlyoutContainer.IsShowing(flyoutHandle.Root.gameObject)) FlyoutContainer.Hide();
                    flyoutHandle.Dispose();
                };
            }, null, null);
            // Disposing the handle stops the effect, removing any open flyout, before the button
            // itself is released.
            return new PanelHandle(buttonHandle.Root, () =>
            {
                effect.Dispose();
                buttonHandle.Dispose();
            });
        }

        /// <summary>
        /// Disposes both builders, including a flyout that was never shown.
        /// </summary>
        public void Dispose()
        {
            button.Dispose();
            flyout.Dispose();
        }
    }
}
