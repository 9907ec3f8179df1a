using UnityEngine;

namespace Brilemex
{
  /// <summary>
  /// Catches the points at which the user clicks inside of this object's rect and
  /// activates the section (if it isn't already active)
  /// </summary>
  public sealed class ActivateSectionOnClick : MonoBehaviour
  {
    public BrilemexProject.Mode Section;
    public CurrentProject Project;

    void Update()
    {
      // Early exit if we didn't click the mouse
      if (!Input.GetMouseButtonDown(0))
      {
        return;
      }

      // Looked up on every click so that moving under another canvas is picked up.
      var canvas = GetComponentInParent<Canvas>();
      if (canvas == null)
      {
        return;
      }

      // Overlay canvases hit-test in screen space with a null camera; other modes need the root
      // canvas's camera.
      Camera c = canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.rootCanvas.worldCamera;

      // Early exit if we're not clicking inside of this object's rect
      if (!
        RectTransformUtility.RectangleContainsScreenPoint
        (
          (RectTransform)transform,
          Input.mousePosition,
          c
        )
      )
      {
        return;
      }

      if (Project == null)
      {
        // Found lazily on first click inside the rect; if none exists the click is ignored and the
        // search repeats next time.
        Project = FindAnyObjectByType<CurrentProject>();
      }

      if (Project != null && Project.ActiveTake != Section)
      {
        Project.ActiveTake = Section;
      }
    }
  }
}
