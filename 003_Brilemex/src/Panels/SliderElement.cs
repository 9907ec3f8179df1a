using System;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex.Panels
{
    /// <summary>
    /// A 0..1 scrub slider built by SliderBuilder. Markers, highlight and the in/out range are
    /// only drawn by a renderer, so they are kept for it and not laid out here.
    /// </summary>
    public sealed class SliderElement(
        Func<float> value,
        Action<float> setValue,
        Func<float[]> markers = null,
        Func<bool> highlight = null,
        Func<float?> inPoint = null,
        Func<float?> outPoint = null,
        bool interactable = true
    ) : IPanelBuilder, IDisposable
    {
        public PanelHandle Attach(Transform parent, int siblingIndex)
        {
            var handle = new SliderBuilder(value, setValue, 0f, 1f).Attach(parent, siblingIndex);
            handle.Root.GetComponent<Slider>().interactable = interactable;
            return handle;
        }
    }
}
