/*
 * Wires a CalibrateButton to the project: the button shows the current mode's cache state, a click
 * calibrates the selected take using the segmentation-prompt setting, and pointer entry and exit
 * over the button set the Hovering flag.
 */
using UnityEngine;

namespace Brilemex
{
    public sealed class CalibrationPanel : MonoBehaviour
    {
        [SerializeField] private CalibrateButton calibrationButton;
        [SerializeField] private TMPro.TMP_Text calibrationSummaryText;
        private CurrentProject currentProject;
        private readonly StateCell<bool> hovering = new StateCell<bool>(false, null, nameof(CalibrationPanel) + "." + nameof(Hovering));
        public bool Hovering
        {
            get => hovering.Value;
            set => hovering.Value = value;
        }

        private void Awake()
        {
            // Looked up in Awake, including inactive objects, so it is set before Start binds the
            // button to the project's state.
            currentProject = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
        }

        private void Start()
        {
            calibrationButton.Data = currentProject.Mode.Cache;
            calibrationButton.Clicked.AddListener(CalibrationButtonClick);
            calibrationButton.HoverEntered.AddListener(ButtonOrPanelEnter);
            calibrationButton.HoverExited.AddListener(ButtonOrPanelExit);
        }

        private void CalibrationButtonClick()
        {
            currentProject.CalibrateVideo(currentProject.ProjectData.SelectedTake, (bool)Settings.AskToRunSegmentation);
        }

        private void ButtonOrPanelEnter()
        {
            Hovering = true;
        }

        private void ButtonOrPanelExit()
        {
            Hovering = false;
        }
    }

}
