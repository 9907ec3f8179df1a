/*
 * Turns a key binding into a button-like press event: each frame Update asks the binding whether
 * any of its keys went down. If one did, Pressed is raised, but only while this Selectable is
 * active and interactable and the optional Condition returns true.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Brilemex.InputHandlers;

namespace Brilemex.Components
{
    public sealed class HotkeyComponent : Selectable
    {
        private IHotkeySection? input;
        private Func<bool>? capture;

        public IHotkeySection? Binding
        {
            get
            {
                return input;
            }
            set
            {
                input = value;
            }
        }
        public Func<bool>? Condition
        {
            get
            {
                return capture;
            }
            set
            {
                capture = value;
            }
        }
        private HotkeyComponent()
        {
        }

        private event Action? pressed;
        public event Action Pressed
        {
            add
            {
                pressed += value;
            }
            remove
            {
                pressed -= value;
            }
        }

        private void Press()
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }

            // A null Condition adds no extra gate. When one is set, it runs on every key press
            // that passes the active and interactable checks.
            if (capture != null && !capture())
            {
                return;
            }

            pressed?.Invoke();
        }

        private void Update()
        {
            if (input != null && input.GetAnyKeyDown())
            {
                Press();
            }
        }
    }
}
