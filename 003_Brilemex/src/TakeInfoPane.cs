/*
 * Unity UI pane that exposes its serialized controls as properties and opens an info flyout. On
 * Awake it hides four buttons and wires the info button so a click shows the info container at the
 * pane's top-right corner, keeping the button disabled until the flyout's hide callback re-enables
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class TakeInfoPane : MonoBehaviour
    {
        [SerializeField] private Button _infoButton;
        [SerializeField] private GameObject _infoContainer;

        [field: SerializeField] public CalibrateButton CalibrateButton { get; private set; }
        [field: SerializeField]
        public TMPro.TMP_Dropdown ProfileDropdown { get; private set; }
        [field: SerializeField] public GameObject CloseButtonObject { get; private set; }
        [field: SerializeField] public Button ScrollDownButton { get; private set; }
        [field: SerializeField] public Button ScrollUpButton { get; private set; }
        [field: SerializeField] public Button ZoomInButton { get; private set; }
        [field: SerializeField] public Button ZoomOutButton { get; private set; }
        [field: SerializeField] public Button ResetButton { get; private set; }
        [field: SerializeField] public Button SaveButton { get; private set; }

        void Awake()
        {
            // Only Reset, ScrollUp, ScrollDown and ZoomOut start hidden; ZoomIn, Save and the
            // other controls keep their scene state.
            ResetButton.gameObject.SetActive(false);
            ScrollUpButton.gameObject.SetActive(false);
            ScrollDownButton.gameObject.SetActive(false);
            ZoomOutButton.gameObject.SetActive(false);
            _infoButton.onClick.AddListener(() =>
            {
                RectTransformExtensions.GetScaledWorldCorners(
                    ((RectTransform)transform),
                    out _, out _, out _, out Vector3 topRight);
                // Disabling the button stops repeat clicks while the flyout is open; only onHide
                // re-enables it.
                _infoButton.enabled = false;
                FlyoutContainer.Show(
                    _infoContainer,
                    topRight,
                    onHide: () => _infoButton.enabled = true);
            });
        }
    }
}
