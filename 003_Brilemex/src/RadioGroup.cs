/*
 * Collects the Toggle components on the direct children of a ToggleGroup, assigns them to that
 * group on Awake, and raises ActiveToggleChanged with the group's first active toggle whenever one
 * of them is switched on. Listeners are attached in OnEnable and removed in OnDisable, so the
 * event fires only while the component is enabled.
 */
#nullable disable

namespace Brilemex
{
    using System;
    using System.Collections.Generic;
    using JetBrains.Annotations;
    using UnityEngine;
    using UnityEngine.Serialization;
    using UnityEngine.UI;

    public sealed class RadioGroup : MonoBehaviour
    {
        [SerializeField]
        [FormerlySerializedAs("toggleGroup")]
        private ToggleGroup _toggleGroup = default!;

        [CanBeNull]
        private List<Toggle> _toggles;

        public ToggleGroup Group
        {
            get => _toggleGroup;
            private set => _toggleGroup = value;
        }

        public event Action<Toggle> ActiveToggleChanged;

        [NotNull]
        public List<Toggle> Toggles => _toggles ??= _GetToggleChildren(Group);

        [NotNull]
        private static List<Toggle> _GetToggleChildren(ToggleGroup toggleGroup)
        {
            var result = new List<Toggle>();
            // Only direct children are scanned, and a child without a Toggle is skipped.
            for (var i = 0; i < toggleGroup.transform.childCount; i++)
            {
                var t = toggleGroup.transform.GetChild(i).GetComponent<Toggle>();
                if (t != null)
                {
                    result.Add(t);
                }
            }

            return result;
        }

        private void Awake()
        {
            for (var i = 0; i < Toggles.Count; i++)
            {
                Toggles[i].group = Group;
            }
        }

        private void OnDisable()
        {
            foreach (var toggle in Toggles)
            {
                toggle.onValueChanged.RemoveListener(_OnToggleChanged);
            }
        }

        private void OnEnable()
        {
            foreach (var toggle in Toggles)
            {
                toggle.onValueChanged.AddListener(_OnToggleChanged);
            }
        }

        private void _OnToggleChanged(bool value)
        {
            // Only a toggle turning on raises the event, so switching between toggles reports once
            // rather than for both the old and the new toggle.
            if (value)
            {
                ActiveToggleChanged?.Invoke(Group.GetFirstActiveToggle());
            }
        }
    }
}
#nullable enable
