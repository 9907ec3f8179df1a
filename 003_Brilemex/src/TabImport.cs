/*
 * Connects eight buttons to import and view actions on the CurrentProject found in Awake.
 * Listeners are added in OnEnable and the same delegates are removed in OnDisable, so repeated
 * enable cycles never stack handlers. The FBX animation import takes two steps: the click asks
 * LoadingOverlay to open its animation browser and subscribes HandleFbxAnimFileSelected to
 * AnimFileSelected. When a file is picked, that handler unsubscribes itself, imports animations
 * and hooks OnLipSyncLoad to LoadingFinished, so the camera is refit after loading ends.
 */
using TMPro;
using TriLibCore;
using UnityEngine;
using UnityEngine.UI;
using InputField = TMPro.TMP_InputField;
using Brilemex.Serialization;

namespace Brilemex 
{
    public sealed class TabImport : MonoBehaviour 
    {
        [SerializeField] Button _buttonImportAnimations;
        [SerializeField] Button _buttonImportAudio;
        [SerializeField] Button _buttonImportAnimFromFbxFile;
        [SerializeField] Button _buttonBrowseAnims;
        [SerializeField] Button _buttonLoadLipSync;
        [SerializeField] Button _buttonCenterOnAvatar;
        [SerializeField] Button _buttonImportCustomAsset;
        [SerializeField] Button _buttonLoadModelFiles;

        [SerializeField] UnityLikeCamera _UnityLikeCamera;
        CurrentProject _project;

        private void Awake()
        {
            // FindObjectsInactive.Include lets an inactive CurrentProject be found too; if none
            // exists, _project stays null and the project-calling handlers fail on click.
            _project = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
        }

        /// <summary>
        /// One-shot handler for LoadingFinished: it refits the camera if one is assigned, then
        /// removes itself so later loads don't refit again.
        /// </summary>
        void OnLipSyncLoad() 
        {
            if (_UnityLikeCamera != null) 
            {
                _UnityLikeCamera.ViewRenderersBack();
            }

            LoadingOverlay.LoadingFinished -= OnLipSyncLoad;
        }

        void HandleImportAnimationsClicked()
        {
            _project.ImportAnimations();
        }

        void HandleImportAudioClicked()
        {
            _project.ImportAudio();
        }

        void HandleFbxAnimFileSelected()
        {
            // Removing itself first makes the subscription one-shot, so a later AnimFileSelected
            // raise doesn't import a second time.
            LoadingOverlay.AnimFileSelected.RemoveListener(HandleFbxAnimFileSelected);
            _project.ImportAnimations();
            LoadingOverlay.LoadingFinished += OnLipSyncLoad;
        }

        void HandleBrowseAnimButtonClicked()
        {
            LoadingOverlay.LoadBrilemexBrowseAnims.Invoke();
            // Remove-then-add keeps a single subscription even if the button is clicked several
            // times before a file is chosen.
            LoadingOverlay.AnimFileSelected.RemoveListener(HandleFbxAnimFileSelected);
            LoadingOverlay.AnimFileSelected.AddListener(HandleFbxAnimFileSelected);
        }

        void NotImplemented(){
            Debug.LogWarning("Not implemented");
        }

        void HandleLoadLipSyncClicked() 
        {
            _project.LipSyncBrowseAndLoad();
        }

        void HandleCenterOnAvatarPressed() 
        {
            _project.CenterOnPrimaryAvatar();
        }

        void HandleLoadMaterialButtonClicked()
        {
            _project.BrowseAndLoadMaterialAsync();
        }

        void HandleLoadModelFilesButtonClicked()
        {
            _project.ImportCharacter();
        }

        /// <summary>
        /// Each RemoveListener must pass the same method group used in OnEnable, or the handler
        /// stays attached and fires twice after re-enabling.
        /// </summary>
        void OnDisable()
        {
            _buttonImportAnimations.onClick.RemoveListener(HandleImportAnimationsClicked);
            _buttonImportAudio.onClick.RemoveListener(HandleImportAudioClicked);
            _buttonImportAnimFromFbxFile.onClick.RemoveListener(HandleBrowseAnimButtonClicked);
            _buttonBrowseAnims.onClick.RemoveListener(NotImplemented);
            _buttonLoadLipSync.onClick.RemoveListener(HandleLoadLipSyncClicked);
            _buttonCenterOnAvatar.onClick.RemoveListener(HandleCenterOnAvatarPressed);
            _buttonImportCustomAsset.onClick.RemoveListener(HandleLoadMaterialButtonClicked);
            _buttonLoadModelFiles.onClick.RemoveListener(HandleLoadModelFilesButtonClicked);
        }

        /// <summary>
        /// Subscribing here rather than in Awake pairs each add with the removal in OnDisable.
        /// </summary>
        void OnEnable()
        {
            _buttonImportAnimations.onClick.AddListener(HandleImportAnimationsClicked);
            _buttonImportAudio.onClick.AddListener(HandleImportAudioClicked);
            _buttonImportAnimFromFbxFile.onClick.AddListener(HandleBrowseAnimButtonClicked);
            _buttonBrowseAnims.onClick.AddListener(NotImplemented);
            _buttonLoadLipSync.onClick.AddListener(HandleLoadLipSyncClicked);
            _buttonCenterOnAvatar.onClick.AddListener(HandleCenterOnAvatarPressed);
            _buttonImportCustomAsset.onClick.AddListener(HandleLoadMaterialButtonClicked);
            _buttonLoadModelFiles.onClick.AddListener(HandleLoadModelFilesButtonClicked);
        }
    }
}
