/*
 * Shows a rotating loading image. A Reaction activates or deactivates its GameObject from a
 * supplied condition, and the parameterless constructor passes a condition that is always true.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex.Panels;

public sealed class SpinnerBuilder : IPanelBuilder, IDisposable
{
    private readonly Func<bool> visible;

    public SpinnerBuilder() : this(() => true)
    {
    }

    public SpinnerBuilder(Func<bool> visible)
    {
        this.visible = visible;
    }

    public PanelHandle Attach(Transform parent, int parentIndex)
    {
        var go = new GameObject("Spinner");
        go.AddComponent<CanvasRenderer>();
        var goRT = go.AddComponent<RectTransform>();
        goRT.SetParent(parent, false);
        goRT.SetSiblingIndex(parentIndex);

        var goImage = go.AddComponent<Image>();
        goImage.sprite = Resources.Load<Sprite>("Loading");
        go.AddComponent<SpinnerComponent>();
        // Runs after the sprite is assigned, so the rect takes that sprite's pixel size.
        goImage.SetNativeSize();

        var effectBindings = new Reaction(() =>
        {
            go.SetActive(visible());
        }, null, null);

        return new PanelHandle(goRT, effectBindings.Dispose);
    }

    private sealed class SpinnerComponent : MonoBehaviour
    {
        private readonly Vector3 rotationSpeed = new(0, 0, 300);

        private void Update()
        {
            // Turns 300 degrees per second around z. Unscaled time keeps it spinning when
            // Time.timeScale is 0, while an inactive object gets no Update calls.
            transform.Rotate(rotationSpeed * Time.unscaledDeltaTime);
        }
    }
}
