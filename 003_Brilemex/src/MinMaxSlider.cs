using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Brilemex
{
    /// <summary>
    /// A range slider: two handles give a Min and a Max in 0..1. Moving either handle reports the
    /// new pair; a drag over the control reports its start and end.
    /// </summary>
    public sealed class MinMaxSlider : MonoBehaviour, IBeginDragHandler, IEndDragHandler
    {
        public struct MinMax
        {
            public float Min;
            public float Max;
        }

        [SerializeField] private Slider minSlider;
        [SerializeField] private Slider maxSlider;

        public readonly UnityEvent OnDragStarted = new UnityEvent();
        public readonly UnityEvent<float, float> OnValuesChanged = new UnityEvent<float, float>();
        public readonly UnityEvent OnDragEnded = new UnityEvent();

        public MinMax Value { get; private set; } = new MinMax { Min = 0, Max = 1 };

        private void Awake()
        {
            minSlider?.onValueChanged.AddListener(v => SetValues(v, Value.Max, true));
            maxSlider?.onValueChanged.AddListener(v => SetValues(Value.Min, v, true));
        }

        public void SetValues(float min, float max, bool notify)
        {
            Value = new MinMax { Min = min, Max = max };
            minSlider?.SetValueWithoutNotify(min);
            maxSlider?.SetValueWithoutNotify(max);
            if (notify) OnValuesChanged.Invoke(min, max);
        }

        public void OnBeginDrag(PointerEventData eventData) => OnDragStarted.Invoke();

        public void OnEndDrag(PointerEventData eventData) => OnDragEnded.Invoke();
    }
}
