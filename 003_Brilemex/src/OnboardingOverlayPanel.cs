/*
 * Shows the welcome overlay only while the Welcome entry is not yet recorded as shown, and records
 * it when the user closes the overlay. Closing also hides the panel, so later ShowIfNotSeen calls
 * return early.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex {
  public sealed class OnboardingOverlayPanel : MonoBehaviour {
    [SerializeField] private Button closeButton;

    public static void OpenDocumentation() {
      Application.OpenURL("https://product.example/redirect-to-online-documentation");
    }

    public void ShowIfNotSeen() {
      if (IntegrityChecker.IsShown(IntegrityChecker.IntegrityResult.Welcome)) {
        return;
      }

      gameObject.SetActive(true);
    }

    private void Awake() {
      closeButton.onClick.AddListener(CloseButtonOnClick);
    }

    private void CloseButtonOnClick() {
      IntegrityChecker.MarkShown(IntegrityChecker.IntegrityResult.Welcome);
      gameObject.SetActive(false);
    }
  }
}
