/*
 * Relays the back button's click to HelpMenu.RefreshLayout with the button's RectTransform.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Brilemex {
  public sealed class OnlineDocumentationPanel : MonoBehaviour {
    /// <summary>
    /// Lets serialized data stored under the field name resetButton load into backButton.
    /// </summary>
    [FormerlySerializedAs("resetButton")]
    [SerializeField] private Button backButton;

    private void Awake() {
      backButton.onClick.AddListener(BackButtonOnClick);
    }

    private void BackButtonOnClick() {
      HelpMenu.RefreshLayout((RectTransform) backButton.transform);
    }
  }
}
