/*
 * Binds the export tab's controls to persisted export settings and to the project's model
 * selection. Start finds the CurrentProject, wires the export button to the selection's in/out
 * range export, hooks the model dropdown, and builds a Reaction around OnDataChanged that
 * OnDestroy disposes. OnEnable subscribes the toggle and threshold handlers and then loads each
 * control from Settings; OnDisable removes the same listeners. Each handler writes one Settings
 * value back. The threshold handler also parses text, and the keyframe reduction handler also
 * shows or hides the threshold row.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class TabExport : MonoBehaviour
    {
        #region Instance

        [SerializeField] private Toggle _exportClipsAsSeparateAnimations;
        [SerializeField] private Toggle _includeMesh;
        [SerializeField] private Toggle _keyframeReduction;
        [SerializeField] private TMP_InputField _keyframeReductionThreshold;
        /// <summary>
        /// Row holding the threshold input. Start, OnEnable and the keyframe reduction handler set
        /// whether it is shown, so it tracks the keyframe reduction setting.
        /// </summary>
        [SerializeField] private GameObject _keyframeReductionThresholdParent;
        [SerializeField] private Toggle _exportOnlyPoses;
        [SerializeField] private Toggle _exportStartWithTPose;
        [SerializeField] private Toggle _exportWithOriginBasedOnFirstFrame;
        [SerializeField] private TMP_Text _modelIndexText;
        [SerializeField] private TMP_Dropdown _modelNameDropdown;
        [SerializeField] private Button _exportButton;

        /// <summary>
        /// Found once in Start, inactive objects included. It supplies the brilemex list, the
        /// selected rig and the export action.
        /// </summary>
        private CurrentProject _currentProject;
        /// <summary>
        /// Kept only so OnDestroy can dispose the Reaction built around OnDataChanged.
        /// </summary>
        private Reaction _subscription;

        #endregion

        #region MonoBehavior

        /// <summary>
        /// Unity runs Start after the first OnEnable. So on first activation these three lines
        /// override the keyframe reduction state OnEnable just loaded: the setting, the toggle and
        /// the threshold row all end up off. Later re-enables keep whatever the user has chosen
        /// since.
        /// </summary>
        private void Start()
        {
            Settings.KeyframeReductionOnExport.Value = false;
            _keyframeReduction.SetIsOnWithoutNotify(false);
            _keyframeReductionThresholdParent.SetActive(false);
            _currentProject = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
            _exportButton.onClick.AddListener(_currentProject.Selection.ExportInOutRange);
            _modelNameDropdown.onValueChanged.AddListener(OnChangeDropDown);

            _subscription =
                new Reaction(OnDataChanged, null, null);
        }

        private void OnDestroy()
        {
            _subscription?.Dispose();
        }

        /// <summary>
        /// Listeners are added here and removed in OnDisable, so a disabled tab never writes
        /// Settings. The controls are then loaded with the WithoutNotify setters, which keep the
        /// handlers below from firing and writing the same values straight back.
        /// </summary>
        private void OnEnable()
        {
            _keyframeReduction.onValueChanged.AddListener(On_KeyframeReduction_ValueChanged);
            _exportClipsAsSeparateAnimations.onValueChanged.AddListener(On_ExportClipsAsSeparateAnimations_ValueChanged);
            _exportOnlyPoses.onValueChanged.AddListener(On_ExportOnlyPoses_ValueChanged);
            _exportStartWithTPose.onValueChanged.AddListener(On_ExportStartWithTPose_ValueChanged);
            _exportWithOriginBasedOnFirstFrame.onValueChanged.AddListener(On_ExportWithOriginBasedOnFirstFrame_ValueChanged);
            _includeMesh.onValueChanged.AddListener(On_IncludeMesh_ValueChanged);
            _keyframeReductionThreshold.onSelect.AddListener(InputHandlers.OnSearchSelected);
            _keyframeReductionThreshold.onEndEdit.AddListener(InputHandlers.NotifyClipNameChanged);

            _keyframeReductionThreshold.onEndEdit.AddListener(OnKeyframeReductionThresholdEndEdit);
            _keyframeReduction.SetIsOnWithoutNotify(Settings.KeyframeReductionOnExport.Value);
            // Invariant culture matches the parsing in OnKeyframeReductionThresholdEndEdit, so the
            // shown text always uses a dot as the decimal separator.
            _keyframeReductionThreshold.text = Settings.KeyframeReductionThresholdOnExport.Value.ToString(CultureInfo.InvariantCulture);
            _keyframeReductionThresholdParent.SetActive(Settings.KeyframeReductionOnExport.Value);
            _exportClipsAsSeparateAnimations.SetIsOnWithoutNotify(Settings.ExportClipsAsSeparateAnimations.Value);
            _exportOnlyPoses.SetIsOnWithoutNotify(Settings.ExportOnlyPoses.Value);
            _exportStartWithTPose.SetIsOnWithoutNotify(Settings.ExportStartWithTPose.Value);
            _exportWithOriginBasedOnFirstFrame.SetIsOnWithoutNotify(Settings.ExportWithOriginBasedOnFirstFrame.Value);
            _includeMesh.SetIsOnWithoutNotify(Settings.IncludeMeshOnExport.Value);
        }

        private void OnDisable()
        {
            _keyframeReduction.onValueChanged.RemoveListener(On_KeyframeReduction_ValueChanged);
            _exportClipsAsSeparateAnimations.onValueChanged.RemoveListener(On_ExportClipsAsSeparateAnimations_ValueChanged);
            _exportOnlyPoses.onValueChanged.RemoveListener(On_ExportOnlyPoses_ValueChanged);
            _exportStartWithTPose.onValueChanged.RemoveListener(On_ExportStartWithTPose_ValueChanged);
            _exportWithOriginBasedOnFirstFrame.onValueChanged.RemoveListener(On_ExportWithOriginBasedOnFirstFrame_ValueChanged);
            _includeMesh.onValueChanged.RemoveListener(On_IncludeMesh_ValueChanged);
            _keyframeReductionThreshold.onSelect.RemoveListener(InputHandlers.OnSearchSelected);
            _keyframeReductionThreshold.onEndEdit.RemoveListener(InputHandlers.NotifyClipNameChanged);
            _keyframeReductionThreshold.onEndEdit.RemoveListener(OnKeyframeReductionThresholdEndEdit);
        }

        #endregion

        #region Data

        /// <summary>
        /// The dropdown and index label are shown only when there are two or more brilemexs. With
        /// zero or one, both are hidden and the old options are left untouched. Options are rebuilt
        /// in list order, so the selected rig's list index is also its dropdown index. Setting it
        /// without notify keeps OnChangeDropDown from assigning the same rig again.
        /// </summary>
        private void OnDataChanged()
        {
            _modelNameDropdown.gameObject.SetActive(_currentProject.ProjectData.Brilemexs.Count > 1);
            _modelIndexText.gameObject.SetActive(_currentProject.ProjectData.Brilemexs.Count > 1);
            if (_currentProject.ProjectData.Brilemexs.Count > 1)
            {
                _modelNameDropdown.ClearOptions();
                _modelNameDropdown
                    .AddOptions(_currentProject.ProjectData.Brilemexs.Select(m => m.UserName).ToList());
                _modelNameDropdown
                    .SetValueWithoutNotify(_currentProject.ProjectData.Brilemexs.IndexOf(_currentProject.Selection.SelectedRig));
            }
        }

        #endregion
        
        //Functions

        private void OnChangeDropDown(int value)
        {
            // The value indexes the brilemex list directly. This works because OnDataChanged
            // builds the options from that list in the same order.
            _currentProject.Selection.SelectedRig = _currentProject.ProjectData.Brilemexs[value];
        }


        /// <summary>
        /// Parses with float style and invariant culture. For example, "0.5" stores 0.5 and "1e-3"
        /// stores 0.001, while "0,5" or empty text fail to parse and store 0.0001 instead.
        /// </summary>
        private void OnKeyframeReductionThresholdEndEdit(string value)
        {
            Settings.KeyframeReductionThresholdOnExport.Value = float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var result) ? result : 0.0001f;
        }

        /// <summary>
        /// This and the other single-line handlers copy their toggle's new value into the matching
        /// Settings entry and do nothing else.
        /// </summary>
        private void On_ExportClipsAsSeparateAnimations_ValueChanged(bool value)
        {
            Settings.ExportClipsAsSeparateAnimations.Value = value;
        }

        private void On_IncludeMesh_ValueChanged(bool value)
        {
            Settings.IncludeMeshOnExport.Value = value;
        }

        /// <summary>
        /// Besides storing the setting, this shows or hides the threshold row, so the threshold can
        /// only be edited while reduction is on.
        /// </summary>
        private void On_KeyframeReduction_ValueChanged(bool value)
        {
            Settings.KeyframeReductionOnExport.Value = value;
            _keyframeReductionThresholdParent.SetActive(value);
        }

        private void On_ExportOnlyPoses_ValueChanged(bool value)
        {
            Settings.ExportOnlyPoses.Value = value;
        }

        private void On_ExportWithOriginBasedOnFirstFrame_ValueChanged(bool value)
        {
            Settings.ExportWithOriginBasedOnFirstFrame.Value = value;
        }

        private void On_ExportStartWithTPose_ValueChanged(bool value)
        {
            Settings.ExportStartWithTPose.Value = value;
        }
    }
}
