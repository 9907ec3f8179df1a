using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
  /// <summary>
  /// A panel that contains the ear tagging list and the buttons toggling its flyout.
  /// </summary>
  public sealed class ActionButtonsPanel : MonoBehaviour
  {
    [SerializeField]
    Button animationButtonsToggle;

    [SerializeField]
    Button earTagButtonsToggle;

    [SerializeField]
    GameObject earTaggingListFlyout;

    public Button PrimaryButton
    {
      get => primaryButton;
      private set => primaryButton = value;
    }

    [SerializeField]
    Button primaryButton;

    public RectTransform ExpandButtonTransform
      => (RectTransform)earTagButtonsToggle.transform;

    void Awake()
    {
      // Only the ear tag toggle is wired here; the animation toggle gets no listener, so the
      // flyout's close callback is what swaps the buttons back.
      earTagButtonsToggle.onClick.AddListener(OnEarTagButtonPressed);
    }

    // Change style of toggle button when pressed
    void OnEarTagButtonPressed()
    {
      // Hiding one toggle and showing the other makes the pair act as a single button whose look
      // shows whether the flyout is open.
      earTagButtonsToggle.gameObject.SetActive(false);
      animationButtonsToggle.gameObject.SetActive(true);
      // OnFlyoutClosed is passed so the toggles return to their original state however the flyout
      // gets dismissed.
      FlyoutContainer.Show(earTaggingListFlyout, null, true, OnFlyoutClosed);
    }

    void OnFlyoutClosed()
    {
      earTagButtonsToggle.gameObject.SetActive(true);
      animationButtonsToggle.gameObject.SetActive(false);
    }
  }
}
