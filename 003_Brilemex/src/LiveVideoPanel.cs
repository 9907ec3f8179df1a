/*
 * Shows the texture of one ICameraSource in a UI panel and keeps the panel's aspect ratio, label
 * and calibration warning in step with that source. ShowVideo binds a source and subscribes to its
 * CalibrationChanged event, and Hide unsubscribes from that same source and deactivates the panel.
 * While the panel is active, Update asks the source for a new texture each frame unless the
 * loading overlay is shown. A double click on the restore button raises VisibilityChanged and
 * leaves any layout change to its listeners. The status label follows Settings.VTuberMode on
 * enable, on show and whenever the VTuber toggle fires.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brilemex {
    public sealed class LiveVideoPanel : MonoBehaviour {
        /// <summary>
        /// Carries the minimized flag from before the toggle and the panel itself, so one listener
        /// can serve several panels.
        /// </summary>
        private readonly UnityEvent<bool, LiveVideoPanel> onMinimizedToggle = new();
        public                      UnityEvent<bool, LiveVideoPanel> VisibilityChanged => this.onMinimizedToggle;

        /// <summary>
        /// A panel that is open under an inactive parent reports false here.
        /// </summary>
        public bool IsVisible => this.IsOpen && this.gameObject.activeInHierarchy;

        public bool IsOpen { get; private set; }

        [SerializeField]
        private                      AspectRatioFitter  aspectRatioFitter;
        [SerializeField]
        private ButtonDoubleClickListener restoreButton;
        [SerializeField]
        private GameObject[] maximizedModeObjects;
        [SerializeField]
        private GameObject[] miniModeObjects;

        [SerializeField]
        private                 RawImage        view;
        [SerializeField]
        private TMP_Text      videoLabel;
        [SerializeField]
        private GameObject statusLabel;
        [SerializeField]
        private OnHoverPrefabTooltip warningLabel;

        private ICameraSource source;
        private GridLayoutAutoExpand gridLayoutAutoExpand;

        private bool isMinimized;
        private VTuberModeToggle vTuberModeToggle;

        /// <summary>
        /// Puts the panel in mini mode at start. The VTuber toggle is looked up once, inactive
        /// objects included, because OnEnable and OnDisable use it on every activation.
        /// </summary>
        private void Awake() {
            foreach (GameObject maximizedGo in this.maximizedModeObjects) {
                maximizedGo.SetActive(false);
            }

            foreach (GameObject miniGo in this.miniModeObjects) {
                miniGo.SetActive(true);
            }

            this.vTuberModeToggle = FindAnyObjectByType<VTuberModeToggle>(FindObjectsInactive.Include);
        }

        /// <summary>
        /// Removing the listeners here, and adding them again in OnEnable, stops repeated Hide and
        /// ShowVideo cycles from stacking duplicate subscriptions.
        /// </summary>
        private void OnDisable() {
            this.restoreButton.DoubleClicked.RemoveListener(this.ToggleViewFromDoubleClick);
            this.vTuberModeToggle.Toggled.RemoveListener(this.OvertakeByVTuber);
        }

        private void OnEnable() {
            // The status label is set again on each enable because the setting may have changed
            // while the panel was inactive.
            this.statusLabel.SetActive((bool) Settings.VTuberMode);

            this.restoreButton.DoubleClicked.AddListener(this.ToggleViewFromDoubleClick);
            this.vTuberModeToggle.Toggled.AddListener(this.OvertakeByVTuber);
        }

        public void ShowVideo(ICameraSource source) {
            this.statusLabel.SetActive((bool) Settings.VTuberMode);

            this.source = source;
            this.videoLabel.text = source.HumanName;
            this.IsOpen = true;

            // Activating the panel runs OnEnable, which wires up the double-click and VTuber
            // listeners.
            this.gameObject.SetActive(true);

            source.CalibrationChanged.AddListener(this.OnTextureChange);
            // Called once directly so the view shows the source without waiting for the event.
            OnTextureChange();

            source.CalibrationChanged.AddListener(this.RefreshCalibrationWarning);
            RefreshCalibrationWarning();

            // Resets any scale left on the view from earlier use.
            this.view.rectTransform.localScale = Vector3.one;
        }

        public void Hide() {
            // Relies on a prior ShowVideo, because it unsubscribes from the stored source.
            this.source.CalibrationChanged.RemoveListener(this.OnTextureChange);
            this.source.CalibrationChanged.RemoveListener(this.RefreshCalibrationWarning);

            this.IsOpen = false;
            this.gameObject.SetActive(false);
        }

        public void SetLayoutGrid(GridLayoutAutoExpand gridLayoutAutoExpand) {
            this.gridLayoutAutoExpand = gridLayoutAutoExpand;
        }

        private void ToggleViewFromDoubleClick() {
            // Sends the value before flipping it. The first double click sends false, and
            // isMinimized then becomes true.
            this.VisibilityChanged.Invoke(this.isMinimized, this);
            this.isMinimized = !this.isMinimized;
        }

        private void OvertakeByVTuber() {
            this.statusLabel.SetActive((bool) Settings.VTuberMode);
        }

        private void Update() {
            if (LoadingOverlay.IsDisplayed) {
                return;
            }

            this.source.UpdateTexture();
        }

        private void OnTextureChange() {
            Texture2D texture = this.source.Texture;

            this.view.texture = texture;
            // The float cast avoids integer division. For example, 1920x1080 gives about 1.78
            // instead of 1.
            this.aspectRatioFitter.aspectRatio = (float) texture.width / texture.height;
        }

        private void RefreshCalibrationWarning() {
            // Builds one tooltip that lists each missing calibration. A missing Resolution counts
            // as no lens calibration, and default extrinsics count as no position calibration. The
            // label appears only if at least one is missing.
            string tooltip = "Video does not have ";
            bool isMissing = false;
            if (!this.source.Resolution.HasValue) {
                tooltip += "\n- Lens calibration";
                isMissing = true;
            }

            if (this.source.Extrinsics == default(CameraExtrinsics)) {
                tooltip += "\n- Position calibration";
                isMissing = true;
            }

            if (isMissing) {
                this.warningLabel.gameObject.SetActive(true);
                this.warningLabel.tooltipText = tooltip;
            } else {
                this.warningLabel.gameObject.SetActive(false);
            }
        }
    }
}
