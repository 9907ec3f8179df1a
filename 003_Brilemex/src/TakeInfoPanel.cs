/*
 * Toggles a flyout info panel from a button, anchoring it at the bottom-right corner of this
 * object's rect, and exposes the serialized calibrator, dropdown, details object and six option
 * buttons through read-only properties. Awake hides four of the option buttons and wires the click
 * handler. A click closes the panel if it is showing; otherwise it opens it, unless the callback
 * passed to Show already stamped the current frame.
 */
#nullable enable

using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Brilemex
{
    public sealed class TakeInfoPanel : MonoBehaviour
    {
        [SerializeField] private Button _button;
        [SerializeField] private GameObject _infoPanel;

        [SerializeField] private CalibrateButton _calibrator;
        [SerializeField] private TMP_Dropdown _dropdown;
        [SerializeField] private GameObject _detailsObject;

        [SerializeField] private Button _optionOneButton;
        [SerializeField] private Button _optionTwoButton;
        [SerializeField] private Button _optionThreeButton;
        [SerializeField] private Button _optionFourButton;

        [SerializeField] private Button _optionFiveButton;
        [SerializeField] private Button _optionSixButton;

        public CalibrateButton Calibrator { get => _calibrator; private set => _calibrator = value; }
        public TMP_Dropdown Dropdown { get => _dropdown; private set => _dropdown = value; }
        public GameObject DetailsObject { get => _detailsObject; private set => _detailsObject = value; }

        public Button OptionOneButton { get => _optionOneButton; private set => _optionOneButton = value; }
        public Button OptionTwoButton { get => _optionTwoButton; private set => _optionTwoButton = value; }
        public Button OptionThreeButton { get => _optionThreeButton; private set => _optionThreeButton = value; }
        public Button OptionFourButton { get => _optionFourButton; private set => _optionFourButton = value; }

        public Button OptionFiveButton { get => _optionFiveButton; private set => _optionFiveButton = value; }
        public Button OptionSixButton { get => _optionSixButton; private set => _optionSixButton = value; }

        private void Awake()
        {
            // Buttons three and six are not touched here, so they keep their scene state.
            OptionFiveButton.gameObject.SetActive(false);
            OptionTwoButton.gameObject.SetActive(false);
            OptionOneButton.gameObject.SetActive(false);
            OptionFourButton.gameObject.SetActive(false);

            _button.onClick.AddListener(OnClickButton);
        }

        /// <summary>
        /// -1 means no frame is stamped yet, so a first click can never match Time.frameCount.
        /// </summary>
        private int _clickedFrameCount = -1;

        void OnClickButton()
        {
            // This runs before the frame check, so a click on an open panel always closes it.
            if (FlyoutContainer.IsShowing(_infoPanel))
            {
                FlyoutContainer.Hide();
                return;
            }

            // Blocks a reopen in the same frame that the Show callback recorded.
            if (Time.frameCount == _clickedFrameCount)
                return;

            // The cast throws if this object has no RectTransform. Only bottomRight is used as the
            // anchor.
            RectTransformExtensions.GetScaledWorldCorners(
                (RectTransform)transform,
                out var bottomLeft, out var topLeft, out var topRight, out var bottomRight);

            FlyoutContainer.Show(
                _infoPanel,
                (Vector2)bottomRight,
                true,
                () => { _clickedFrameCount = Time.frameCount; }
            );
        }
    }
}
