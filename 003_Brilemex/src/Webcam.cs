/*
 * Shows one camera feed inside a grid cell, with per-view controls for camera, requested
 * resolution, rotation, mirroring and removal. Start plays the first device through
 * WebCamTextureCache, which hands out one texture per device, so several views can display the
 * same texture. Changing camera therefore stops the old texture only when no other active view
 * still uses it. InitializeOptions fills both dropdowns at index 0 without firing their callbacks,
 * matching the device and resolution Start picks. OnEnable and OnDisable add and remove the same
 * listeners in pairs, so re-enabling never registers a handler twice.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed partial class Webcam : MonoBehaviour
    {
        [SerializeField] private AspectRatioFitter _aspectRatioFitter;

        [SerializeField] private Button recordingButton;
        [SerializeField] private Image recordBackground;
        [SerializeField] private Image recordCircle;
        [SerializeField] private Button recordingTimerButton;
        [SerializeField] private TMP_Dropdown _cameraDropdown;
        [SerializeField] private Button _menuButton;
        [SerializeField] private Button _flipButton;
        [SerializeField] private GridLayoutAutoExpand _gridLayoutAutoExpand;
        [SerializeField] private Button _recordingStartButton;
        [SerializeField] private Button _rotateAnticlockwiseButton;
        [SerializeField] private Button _destroyButton;
        [SerializeField] private TMP_Dropdown _resolutionDropdown;
        /// <summary>
        /// Each entry must be two integers joined by a lowercase 'x', because OnResolutionChanged
        /// splits on 'x' and int.Parse throws on anything else.
        /// </summary>
        [SerializeField] private List<string> _resolutions = new List<string> { "640x360", "640x480", "950x540", "1280x720", "1280x960", "1920x1080" };
        [SerializeField] private Button _rotateClockwiseButton;
        [SerializeField] private Button _recordingSettingButton;
        [SerializeField] private Button _audioToggleButton;
        [SerializeField] private RawImage _rawImage;


        private readonly Color recordingCircleColor = Color.gray;
        private Color recordingBackgroundStartColor = Color.green;
        private Color recordingBackgroundStopColor = Color.yellow;


        /// <summary>
        /// Flipped by OnMenuClicked so that alternate clicks either focus the grid on this view or
        /// show every view again.
        /// </summary>
        private bool _isMenuOpen = false;
        /// <summary>
        /// Comes from the shared cache, so other Webcam views may hold this same instance.
        /// </summary>
        private WebCamTexture _inputWebCamTexture;

        /// <summary>
        /// Camera Option Dropdown List
        /// </summary>
        public void InitializeOptions(GridLayoutAutoExpand gridLayoutAutoExpand)
        {
            this._gridLayoutAutoExpand = gridLayoutAutoExpand;
            _cameraDropdown.ClearOptions();

            var devices = WebCamTexture.devices;
            List<string> deviceNames = new List<string>();

            foreach (var device in devices)
            {
                deviceNames.Add(device.name);
            }

            _cameraDropdown.AddOptions(deviceNames);
            // Setting the value without notify keeps OnCameraSelected from firing, so the
            // selection shown matches device 0 that Start already plays.
            _cameraDropdown.SetValueWithoutNotify(0);

            _resolutionDropdown.ClearOptions();
            _resolutionDropdown.AddOptions(_resolutions);
            _resolutionDropdown.SetValueWithoutNotify(0);
        }

        /// <summary>
        /// The index is used directly on the current device list, so it assumes the dropdown
        /// entries are still in WebCamTexture.devices order.
        /// </summary>
        private void OnCameraSelected(int index)
        {
            WebCamDevice[] devices = WebCamTexture.devices;
            if (devices.Length == 0)
            {
                Debug.Log("No camera detected");
                return;
            }
            // Stopping a texture another view still displays would freeze that view too, so the
            // stop is skipped while it is shared.
            if (_inputWebCamTexture.isPlaying && !IsTextureSharedWithOtherView())
                _inputWebCamTexture.Stop();
            WebCamDevice userCameraDevice = devices[index];
            _inputWebCamTexture = WebCamTextureCache.GetWebCamTexture(userCameraDevice);
            _rawImage.texture = _inputWebCamTexture;
            _inputWebCamTexture.Play();
        }

        private bool IsTextureSharedWithOtherView()
        {
            // FindObjectsOfType finds only active objects by default, so a disabled view using the
            // same texture is not counted.
            foreach (var webcam in FindObjectsOfType<Webcam>())
            {
                if (webcam != this && webcam._inputWebCamTexture == _inputWebCamTexture)
                    return true;
            }
            return false;
        }

        private void OnDisable()
        {
            _menuButton.onClick.RemoveListener(OnMenuClicked);
            _flipButton.onClick.RemoveListener(OnFlipHorizontallyClicked);
            _rotateClockwiseButton.onClick.RemoveListener(OnRotateClockwiseClicked);
            _rotateAnticlockwiseButton.onClick.RemoveListener(OnRotateAnticlockwiseClicked);
            _destroyButton.onClick.RemoveListener(OnDestroyClicked);
            recordingButton.onClick.RemoveListener(OnRecordClicked);
            recordingTimerButton.onClick.RemoveListener(OnRecordingTimerClicked);
            _recordingSettingButton.onClick.RemoveListener(RecordingSettingCallback);
            _recordingStartButton.onClick.RemoveListener(RecordingStartCallback);
            _audioToggleButton.onClick.RemoveListener(OnAudioButtonClick);
            _cameraDropdown.onValueChanged.RemoveListener(OnCameraSelected);
            _resolutionDropdown.onValueChanged.RemoveListener(OnResolutionChanged);
        }

        private void OnEnable()
        {
            _menuButton.onClick.AddListener(OnMenuClicked);
            _flipButton.onClick.AddListener(OnFlipHorizontallyClicked);
            _rotateClockwiseButton.onClick.AddListener(OnRotateClockwiseClicked);
            _rotateAnticlockwiseButton.onClick.AddListener(OnRotateAnticlockwiseClicked);
            _destroyButton.onClick.AddListener(OnDestroyClicked);
            recordingButton.onClick.AddListener(OnRecordClicked);
            recordingTimerButton.onClick.AddListener(OnRecordingTimerClicked);
            _recordingSettingButton.onClick.AddListener(RecordingSettingCallback);
            _recordingStartButton.onClick.AddListener(RecordingStartCallback);
            _audioToggleButton.onClick.AddListener(OnAudioButtonClick);
            _cameraDropdown.onValueChanged.AddListener(OnCameraSelected);
            _resolutionDropdown.onValueChanged.AddListener(OnResolutionChanged);

            SetRecordingCircleColor();
        }

        private void OnMenuClicked()
        {
            if (_isMenuOpen)
            {
                _gridLayoutAutoExpand.ShowAllChildren();
                _isMenuOpen = false;
            }
            else
            {
                _gridLayoutAutoExpand.ShowWebcam(this);
                _isMenuOpen = true;
            }
        }

        private void OnRotateClockwiseClicked()
        {
            // Subtracting 90 turns the image clockwise; eulerAngles.z reads back in the range 0 to
            // 360, so starting from 0 the next read gives 270.
            _rawImage.rectTransform.localRotation = Quaternion.Euler(0, 0, _rawImage.rectTransform.localRotation.eulerAngles.z - 90f);
            var angle = Mathf.Abs(_rawImage.rectTransform.localRotation.eulerAngles.z);
            // At 0 or 180 degrees the image is upright or upside down, and fitting inside the
            // parent is enough.
            if(angle == 0 || angle == 180)
            {
                _aspectRatioFitter.aspectMode = AspectRatioFitter.AspectMode.FitInParent;
                return;
            }

            _aspectRatioFitter.aspectMode = AspectRatioFitter.AspectMode.WidthControlsHeight;
            var component = _rawImage.transform.parent.GetComponent<RectTransform>();
            // At 90 or 270 degrees the on-screen height comes from the local width, so the width
            // is set to the parent's height; the fitter then sets the height from the aspect
            // ratio.
            _rawImage.rectTransform.sizeDelta = new Vector2(component.sizeDelta.y, 1);
        }

        private void Start()
        {
            if (_rawImage == null)
            {
                _rawImage = GetComponent<RawImage>();
            }

            var devices = WebCamTexture.devices;
            if (devices.Length == 0)
            {
                Debug.Log("No camera detected");
                return;
            }
            // Device 0 is used so the view starts in step with the camera dropdown's initial
            // value.
            WebCamDevice userCameraDevice = devices[0];
            _inputWebCamTexture = WebCamTextureCache.GetWebCamTexture(userCameraDevice);
            _rawImage.texture = _inputWebCamTexture;
            _inputWebCamTexture.Play();
            // Applies the first resolution entry to set the fitter's ratio and the texture's
            // requested size.
            OnResolutionChanged(0);
        }

        private void SetRecordingCircleColor()
        {
            recordCircle.color = recordingCircleColor;
            recordBackground.color = recordingCircleColor;
        }

        private void OnFlipHorizontallyClicked()
        {
            _rawImage.transform.localScale = new Vector3(_rawImage.transform.localScale.x * -1, _rawImage.transform.localScale.y, _rawImage.transform.localScale.z);
        }

        private void OnDestroyClicked()
        {
            // Destroy happens only at the end of the frame, so the view is detached first so that
            // the requested layout no longer counts it.
            gameObject.transform.SetParent(null);
            _gridLayoutAutoExpand.RequestLayout();
            Destroy(gameObject);
        }

        private void OnResolutionChanged(int index)
        {
            var resolutionString = _resolutions[index].Split('x');
            int width = int.Parse(resolutionString[0]);
            int height = int.Parse(resolutionString[1]);

            // The larger side is always divided by the smaller, so the ratio is at least 1;
            // "1280x720" gives 1280/720 ≈ 1.78 and "640x480" gives about 1.33.
            _aspectRatioFitter.aspectRatio = width > height ? (float)width/(float)height : (float)height / (float)width;

            // These are only requests and are set after Play has started; the device may pick
            // another size, and a playing texture is restarted so the request takes effect.
            bool wasPlaying = _inputWebCamTexture.isPlaying;
            if (wasPlaying)
                _inputWebCamTexture.Stop();
            _inputWebCamTexture.requestedWidth = width;
            _inputWebCamTexture.requestedHeight = height;
            if (wasPlaying)
                _inputWebCamTexture.Play();
        }
    }
}
