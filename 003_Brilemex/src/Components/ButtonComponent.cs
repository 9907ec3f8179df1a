/*
 * A selectable UI button that raises Pressed on a left mouse click, a submit event, or a hotkey
 * key-down seen during Update; all three routes share RunTest, which drops the press while the
 * component is inactive or not interactable.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brilemex.Components;

public sealed class ButtonComponent : Selectable, IPointerClickHandler, ISubmitHandler
{
    public InputHandlers.IHotkeySection? Behavior { get; set; }
    public Func<bool>? EnabledCondition { get; set; }

    public event Action Pressed;

    private ButtonComponent()
    {
    }

    public void OnPointerClick(PointerEventData a_event)
    {
        if (a_event.button == PointerEventData.InputButton.Left)
            RunTest();
    }

    public void OnSubmit(BaseEventData a_event)
    {
        RunTest();
    }

    void RunTest()
    {
        if (!IsActive() || !IsInteractable())
            return;

        Pressed?.Invoke();
    }

    private void Update()
    {
        // EnabledCondition gates only the hotkey path; clicks and submits ignore it.
        if (EnabledCondition != null && !EnabledCondition())
            return;

        if (Behavior != null && Behavior.GetAnyKeyDown())
            RunTest();
    }
}
