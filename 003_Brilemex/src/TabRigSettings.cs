/*
 * Shows and edits rig settings for the project's selected Brilemex: its model file, a relink
 * action, a reimport action and a user name. Start wires the controls and registers a Reaction
 * that refreshes the display, and OnDestroy disposes every registered Reaction. Each handler
 * returns early when nothing is selected.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class TabRigSettings : MonoBehaviour
    {
        [SerializeField] private Button reimportButton;
        [SerializeField] private TMPro.TextMeshProUGUI modelFileText;
        [SerializeField] private Button relinkButton;
        [SerializeField] private TMPro.TMP_InputField userNameInput;
        private CurrentProject currentProject;

        private void Awake()
        {
            currentProject = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
        }

        private void Start()
        {
            relinkButton.onClick.AddListener(RelinkClicked);
            reimportButton.onClick.AddListener(ReimportClicked);
            userNameInput.onSelect.AddListener(InputHandlers.OnSearchSelected);
            userNameInput.onEndEdit.AddListener(InputHandlers.NotifyClipNameChanged);
            userNameInput.onEndEdit.AddListener(UserNameInput);
            // ModelInfoChanged is handed to a Reaction, which is kept in valueChanges so OnDestroy
            // can dispose it.
            valueChanges.Add(new Reaction(ModelInfoChanged, null, null));
        }

        private void ModelInfoChanged()
        {
            var instance = currentProject.ProjectData.SelectedBrilemex;
            if (instance is null) return;
            // The default display is just the file name, so a FileName of models/rig.fbx shows as
            // rig.fbx.
            var valueDisplay = Path.GetFileName(instance.FileName);
            var hasModelPath = false;
            var modelPath = instance.ModelPath;
            // A non-null ModelPath replaces the display and, below, turns the text red and shows
            // the relink button; otherwise the text is white and relink is hidden.
            if (modelPath != null)
            {
                valueDisplay = modelPath;
                hasModelPath = true;
            }

            modelFileText.text = valueDisplay;
            if (hasModelPath)
            {
                modelFileText.color = Color.red;
                relinkButton.gameObject.SetActive(true);
            }
            else
            {
                modelFileText.color = Color.white;
                relinkButton.gameObject.SetActive(false);
            }
            userNameInput.text = instance.UserName;
        }

        private void OnDestroy()
        {
            foreach (var valueChange in valueChanges)
            {
                valueChange.Dispose();
            }
            valueChanges.Clear();
        }

        private readonly List<Reaction> valueChanges = new List<Reaction>();

        private void RelinkClicked()
        {
            var instance = currentProject.ProjectData.SelectedBrilemex;
            if (instance is null) return;
            currentProject.RelinkCharacter(instance);
        }

        private void ReimportClicked()
        {
            var instance = currentProject.ProjectData.SelectedBrilemex;
            if (instance is null) return;
            // Reimport runs as a command through UndoHistory, naming the instance by its index in
            // the Brilemexs list and reusing its stored model type, file name and T-pose flag.
            UndoHistory.RunCommand(new ImportModelCommand2(currentProject.ProjectData.Brilemexs.IndexOf(instance), instance.ModelType, instance.FileName, instance.EnforceTPoseOnImport));
        }

        private void UserNameInput(string value)
        {
            var instance = currentProject.ProjectData.SelectedBrilemex;
            if (instance is null) return;
            instance.UserName = value;
        }
    }
}
