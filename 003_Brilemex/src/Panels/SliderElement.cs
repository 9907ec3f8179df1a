using System;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex.Panels
{
    /// <summary>
    /// A 0..1 scrub slider built by SliderBuilder. Markers, highlight and the in/out range are
    /// only drawn by a renderer, so they are kept for it and not laid out here.
    /// </summary>
    public sealed class SliderElement : IPanelBuilder, IDisposable
    {
        private readonly Func<float> value;
        private readonly Action<float> setValue;
        private readonly Func<float[]> markers;
        private readonly Func<bool> highlight;
        private readonly Func<float?> inPoint;
        private readonly Func<float?> outPoint;
        private readonly bool interactable;

        public SliderElement(Func<float> value, Action<float> setValue, Func<float[]> markers = null, Func<bool> highlight = null, Func<float?> inPoint = null, Func<float?> outPoint = null, bool interactable = true)
        {
            this.value = value;
            this.setValue = setValue;
            this.markers = markers;
            this.highlight = highlight;
            this.inPoint = inPoint;
            this.outPoint = outPoint;
            this.interactable = interactable;
        }

        public PanelHandle Attach(Transform parent, int siblingIndex)
        {
            var handle = new SliderBuilder(value, setValue, 0f, 1f).Attach(parent, siblingIndex);
            handle.Root.GetComponent<Slider>().interactable = interactable;
            return handle;
        }
    }
}
