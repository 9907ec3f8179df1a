/*
 * Binds three toggles and a label to an ObservableState, and passes its own click and hover events
 * on to listeners. Assigning Data subscribes to the state's Changed event, copies the state into
 * the controls and rewires each toggle to write back into that state, so edits flow both ways. An
 * optional second button opens the calibration panel as a flyout as wide as this widget.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class CalibrateButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private Button _button;
        [SerializeField, CanBeNull] private Button _calibrationButton;
        [SerializeField] private TMPro.TMP_Text labelText;
        [SerializeField] private GameObject calibrationPanel;
        [SerializeField] private Toggle enabledToggle;
        [SerializeField] private Toggle visibleToggle;
        [SerializeField] private Toggle modifiedToggle;
        public UnityEvent Clicked => _button.onClick;
        public UnityEvent HoverEntered => _onPointerEnter;

        public UnityEvent HoverExited => _onPointerExit;
        private readonly UnityEvent _onPointerEnter = new UnityEvent();
        private readonly UnityEvent _onPointerExit = new UnityEvent();
        
        public void OnPointerEnter(PointerEventData _)
        {
            HoverEntered.Invoke();
        }

        public void OnPointerExit(PointerEventData _)
        {
            HoverExited.Invoke();
        }

        /// <summary>
        /// Raises an exit when the widget is disabled, because no pointer-exit arrives then and
        /// listeners would stay in a hovering state.
        /// </summary>
        private void OnDisable()
        {
            HoverExited.Invoke();
        }


        [CanBeNull] private ObservableState data;

        public ObservableState Data
        {
            set
            {
                // Detaches from the previous state first so it stops repainting this widget once
                // it is replaced.
                if (data != null)
                {
                    data.Changed -= UpdateFromData; 
                }

                value.Changed += UpdateFromData; 
                data = value;
                UpdateFromData();
                // Old toggle listeners are removed before new ones are added, so toggle edits
                // reach only the current state.
                enabledToggle.onValueChanged.RemoveAllListeners();
                enabledToggle.onValueChanged.AddListener(_ => { value.IsEnabled = enabledToggle.isOn; });
                visibleToggle.onValueChanged.RemoveAllListeners();
                visibleToggle.onValueChanged.AddListener(_ => { value.IsVisible = visibleToggle.isOn; });
                modifiedToggle.onValueChanged.RemoveAllListeners();
                modifiedToggle.onValueChanged.AddListener(_ => { value.IsModified = modifiedToggle.isOn; });
            }
        }

        private void UpdateFromData()
        {
            if (data != null)
            {
                // The no-notify setter keeps the toggle listeners from firing here and writing the
                // same values straight back into the state.
                enabledToggle.SetIsOnWithoutNotify(data.IsEnabled);
                visibleToggle.SetIsOnWithoutNotify(data.IsVisible);
                modifiedToggle.SetIsOnWithoutNotify(data.IsModified);
                labelText.text = data.Label;
            }
        }

        private void _CalibrationButton()
        {
            // Example: corners at x=100 and x=260 make the panel 160 wide and place it at the
            // bottom-right corner moved 2 units down; the height delta stays 0.
            RectTransformExtensions.GetScaledWorldCorners((RectTransform)transform, out var bottomLeft, out _, out _, out var bottomRight);
            
            ((RectTransform)(calibrationPanel.transform)).sizeDelta = new Vector2(bottomRight.x - bottomLeft.x, 0);
            FlyoutContainer.Show(calibrationPanel, (Vector2)(bottomRight + new Vector3(0, -2, 0)), true, null);
        }
        private void Start()
        {
            _calibrationButton?.onClick.AddListener(_CalibrationButton);
        }
    }
}
