/*
 * Runs the demo-asset panel. At Start it scans every child DemoAssetButton. It hides animation
 * entries whose file is absent under StreamingAssets/DemoAssets/Animations and link entries
 * matching one host. It turns AnimationButton entries into a character-choice popup and routes all
 * other clicks to LoadDemoAssetAsyncButtonCallback. That callback starts a coroutine that shows
 * the loading overlay, waits one frame, runs an undoable import command or opens a URL by asset
 * type, then refits the camera. After the scan, the demo-animation dropdown is hidden when none of
 * its buttons remain active.
 */
using System.Collections;
using UnityEngine;
using System.IO;
using Brilemex.Serialization;

namespace Brilemex 
{
    using DemoAssetType = DemoAssetButton.AssetType;

    public sealed class TabImportDemo : MonoBehaviour 
    {
        [SerializeField] Transform animationButtonParent;
        [SerializeField] DemoAssetButton starterButtonPrototype;
        [SerializeField] UnityLikeCamera cam;

        CurrentProject _project;

        private void Awake()
        {
            _project = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
        }

        /// <summary>
        /// The overlay handle is disposed when the using block exits, including when the switch
        /// throws; yield return null gives the overlay one frame to appear before the import runs.
        /// </summary>
        IEnumerator ImportAssetAsync(DemoAssetType assetType, string path, string name) {
            const string brilemexTaskName = "Importing asset..."; 
            using (LoadingOverlay.Display(brilemexTaskName)) {
                yield return null;

                switch (assetType) {
                case DemoAssetType.Prime:
                    // The three character cases differ only in model type and path constant; path
                    // and name from the button are ignored here.
                    UndoHistory.RunCommand(new ImportModelCommand(_project.ViewportRoot.Models.Count, BrilemexModelType.EPrime, Brilemex.PrimePath, false));
                    break;
                case DemoAssetType.Robloid:
                    UndoHistory.RunCommand(new ImportModelCommand(_project.ViewportRoot.Models.Count, BrilemexModelType.ERobloid, Brilemex.R15Path, false));
                    break;
                case DemoAssetType.Maria:
                    UndoHistory.RunCommand(new ImportModelCommand(_project.ViewportRoot.Models.Count, BrilemexModelType.EMariaShaded, Brilemex.VelberiaPath, false));
                    break;
                case DemoAssetType.Animation:
                    // The button's path is relative: "walk.fbx" becomes
                    // <streamingAssets>/DemoAssets/Animations/walk.fbx, the same path Start
                    // checks, so only shipped files reach this case.
                    path = Path.Combine(Application.streamingAssetsPath, "DemoAssets", "Animations", path);
                    UndoHistory.RunCommand(new ImportTakeCommand(path, name));
                    break;
                case DemoAssetType.Link:
                    // For links, path holds the URL, and the camera refit below still runs.
                    Application.OpenURL(path);
                    break;
                default:
                    // AnimationButton would land here, but Start never wires those buttons to this
                    // callback.
                    throw new System.ArgumentOutOfRangeException(nameof(assetType), assetType, null);
                }

                if( cam != null ) {
                    cam.ViewRenderersBack();
                }
            }
        }

        void LoadDemoAssetAsyncButtonCallback(DemoAssetType assetType, string path, string name) {
            // The coroutine belongs to this component, so deactivating its GameObject stops an
            // import in progress.
            StartCoroutine(ImportAssetAsync(assetType, path, name));
        }

        void Start() 
        {
            // Passing true includes inactive children, so buttons inside collapsed dropdowns are
            // also checked.
            foreach(var button in GetComponentsInChildren<DemoAssetButton>(true)) {
                // License clean-up: hide demo entries that point at
                // content we no longer ship or that went offline.
                if (button.assetType == DemoAssetType.Animation) {
                    // A null path becomes "", so the combined path is the Animations folder
                    // itself; File.Exists returns false for a directory, and the button is hidden.
                    var animFileName = button.path ?? "";
                    var animPath = Path.Combine(Application.streamingAssetsPath,
                                                "DemoAssets", "Animations", animFileName);
                    if (!File.Exists(animPath)) {
                        Debug.Log($"[License clean-up] Hiding demo animation button '{button.name}': {animPath} is not shipped.");
                        button.gameObject.SetActive(false);
                        continue;
                    }
                }
                if (button.assetType == DemoAssetType.Link) {
                    var url = button.path ?? "";
                    // The match is a case-insensitive substring test anywhere in the URL.
                    if (url.Contains("readyplayer.me", System.StringComparison.OrdinalIgnoreCase)) {
                        Debug.Log($"[License clean-up] Hiding demo link button '{button.name}': Ready Player Me has shut down.");
                        button.gameObject.SetActive(false);
                        continue;
                    }
                }

                // These entries get the popup instead of the generic import callback.
                if (button.assetType == DemoAssetType.AnimationButton) {
                    ConfigureImportCharacterButton(button);
                    continue;
                }

                button.onButtonClikedAssetInfo.AddListener(LoadDemoAssetAsyncButtonCallback);
            }

            // Runs after the loop so buttons hidden above already count as inactive.
            HideEmptyDemoAnimationDropdown();
        }

        void HideEmptyDemoAnimationDropdown() {
            if (animationButtonParent == null) return;
            foreach (var b in animationButtonParent.GetComponentsInChildren<DemoAssetButton>(true)) {
                // activeSelf ignores inactive parents, so a collapsed dropdown still counts its
                // own enabled buttons.
                if (b.gameObject.activeSelf) return; // at least one animation clip is shipped
            }
            // GetComponentInParent also checks the parent object itself; the check below stops the
            // search from hiding this whole panel.
            var expander = animationButtonParent.GetComponentInParent<ButtonThatExpands>(true);
            if (expander == null || expander.transform == transform) return;
            Debug.Log("[License clean-up] Hiding the empty 'Import Demo Animation' dropdown: no demo animations are shipped.");
            expander.gameObject.SetActive(false);
        }

        void ConfigureImportCharacterButton(DemoAssetButton button) {
            // An assigned label is preferred; otherwise the first TMP_Text under the button,
            // inactive ones included, is renamed.
            var label = button.label != null ? button.label : button.GetComponentInChildren<TMPro.TMP_Text>(true);
            if (label != null) {
                label.text = "Import Character...";
            }

            // The three callback arguments are discarded; the button's own RectTransform anchors
            // the popup.
            button.onButtonClikedAssetInfo.AddListener((_, _, _) => ShowCharacterChoiceMenu((RectTransform)button.transform));
        }

        void ShowCharacterChoiceMenu(RectTransform anchor) {
            // The one-entry array doubles as the first item of the two-item menu below.
            var primeOnly = new (string label, System.Action clicked)[] {
                ("Prime (default character)", () => LoadDemoAssetAsyncButtonCallback(DemoAssetType.Prime, "", "")),
            };

            if (!File.Exists(Brilemex.R15Path)) {
                // The Roblox-style model is not shipped: offer Prime only.
                PopupMenu.ShowMenu(anchor, expandUpward: false, primeOnly);
                return;
            }

            // The second item passes empty path and name, which the Robloid case ignores because
            // it loads from Brilemex.R15Path.
            PopupMenu.ShowMenu(anchor, expandUpward: false,
                primeOnly[0],
                ("Roblox-style character", () => LoadDemoAssetAsyncButtonCallback(DemoAssetType.Robloid, "", "")));
        }
    }
}
