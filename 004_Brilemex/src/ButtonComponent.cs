/*
 * Turns left mouse clicks and submit events on a Selectable into one Pressed event, which
 * TextButton exposes to its callers.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brilemex
{
  public sealed class ButtonComponent : Selectable, IPointerClickHandler, ISubmitHandler
  {
    private ButtonComponent()
    {
    }

    public event Action Pressed;

    public void OnPointerClick(PointerEventData eventData)
    {
      if (eventData.button == PointerEventData.InputButton.Left)
      {
        Press();
      }
    }

    public void OnSubmit(BaseEventData eventData) => Press();

    private void Press()
    {
      // Both kinds of input pass through this check, so an inactive or non-interactable button
      // raises nothing.
      if (!IsActive() || !IsInteractable())
      {
        return;
      }

      Pressed?.Invoke();
    }
  }
}
