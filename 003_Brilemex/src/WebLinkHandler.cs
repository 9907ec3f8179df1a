/*
 * Makes TextMeshPro link tags clickable and gives them a hand cursor. A click finds the link under
 * the mouse and opens its link ID as a URL. Pointer enter, exit and move each rerun the same hit
 * test and set the OS cursor through Win32 calls in user32.dll.
 */
using System;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Brilemex {
  /// <summary>
  /// TextMeshProUGUI derives from TMP_Text, so Awake's GetComponent always finds the text.
  /// </summary>
  [RequireComponent(typeof(TextMeshProUGUI))]
  public sealed class WebLinkHandler : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler,
    IPointerMoveHandler {
    private TMP_Text text;

    /// <summary>
    /// Each value is passed to LoadCursor as a resource ID with a null module handle, which selects
    /// a predefined system cursor.
    /// </summary>
    public enum CursorKind {
      AppStarting = 32650,
      Arrow = 32512,
      Cross = 32515,
      Hand = 32649,
      Help = 32651,
      IBeam = 32513,
      No = 32648,
      SizeAll = 32646,
      SizeNESW = 32643,
      SizeNS = 32645,
      SizeNWSE = 32642,
      SizeWE = 32644,
      UpArrow = 32516,
      Wait = 32514,
    }

    public void OnPointerClick([NotNull] PointerEventData eventData) {
      // TMP's hit test expects a null camera for screen-space overlay canvases.
      Camera camera = text.canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : text.canvas.worldCamera;

      // Uses Input.mousePosition rather than eventData.position. A result of -1 means no link is
      // under the mouse.
      int linkIndex = TMP_TextUtilities.FindIntersectingLink(text, Input.mousePosition, camera);
      if (linkIndex == -1) {
        return;
      }

      // get link information
      TMP_LinkInfo linkInfo = text.textInfo.linkInfo[linkIndex];

      // open the link id as an url, which is the metadata we added in the text field
      Application.OpenURL(linkInfo.GetLinkID());
    }

    public void OnPointerEnter(PointerEventData _) {
      UpdateCursor();
    }

    public void OnPointerExit(PointerEventData _) {
      UpdateCursor();
    }

    public void OnPointerMove(PointerEventData eventData) {
      UpdateCursor();
    }

    private static void SetCursor(CursorKind cursor) {
      SetCursor(LoadCursor(IntPtr.Zero, (int) cursor));
    }

    private void Awake() {
      text = GetComponent<TMP_Text>();
    }

    private void UpdateCursor() {
      Camera camera = text.canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : text.canvas.worldCamera;

      int linkIndex = TMP_TextUtilities.FindIntersectingLink(text, Input.mousePosition, camera);
      // On exit the test usually misses, so the cursor goes back to Arrow.
      SetCursor(linkIndex == -1 ? CursorKind.Arrow : CursorKind.Hand);
    }

    [DllImport("user32.dll", EntryPoint = "LoadCursor")]
    private static extern IntPtr LoadCursor(IntPtr hInstance, int lpCursorName);

    [DllImport("user32.dll", EntryPoint = "SetCursor")]
    private static extern IntPtr SetCursor(IntPtr cursor);
  }
}
