/*
 * Panel shown by LoadingOverlay.onImportButtonClick and hidden by onPanelClose. When enabled, its
 * toggle mirrors CurrentProject.IsBusy, and Next writes the toggle back to IsBusy before invoking
 * onPanelClose. CustomAwake must run before the panel is first enabled, because OnEnable reads
 * currentProject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex;
public sealed class ImportDialoguePopUpPanel : MonoBehaviour, IAwakeable
{
    [SerializeField] Button nextButton;
    [SerializeField] Toggle importMocapToggle;

    bool customAwakeCalled;
    CurrentProject currentProject;

    public void CustomAwake()
    {
        // The guard makes repeated calls do nothing, so the overlay listeners are added only once.
        if (customAwakeCalled) return;
        customAwakeCalled = true;
        // FindObjectsInactive.Include lets this find a CurrentProject that sits on an inactive
        // object.
        currentProject = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
        
        LoadingOverlay.onImportButtonClick.AddListener(OnImportButtonClick);
        LoadingOverlay.onPanelClose.AddListener(OnImportPanelClosed);
    }

    void OnNextButtonClick()
    {
        currentProject.IsBusy = importMocapToggle.isOn;
        LoadingOverlay.onPanelClose.Invoke();
    }
    
    void OnDestroy()
    {
        LoadingOverlay.onImportButtonClick.RemoveListener(OnImportButtonClick);
        LoadingOverlay.onPanelClose.RemoveListener(OnImportPanelClosed);
    }

    void OnDisable()
    {
        nextButton.onClick.RemoveListener(OnNextButtonClick);
    }

    void OnEnable()
    {
        nextButton.onClick.AddListener(OnNextButtonClick);
        // SetIsOnWithoutNotify sets the toggle without raising its onValueChanged event.
        importMocapToggle.SetIsOnWithoutNotify(currentProject.IsBusy);
    }

    void OnImportButtonClick()
    {
        gameObject.SetActive(true);
    }

    void OnImportPanelClosed()
    {
        gameObject.SetActive(false);
    }
}
