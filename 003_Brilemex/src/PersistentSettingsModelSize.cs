/*
 * Keeps a two-toggle radio group in sync with the app's model size value in both directions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
[RequireComponent(typeof(RadioGroup))]
public sealed class PersistentSettingsModelSize : MonoBehaviour
{
    /// <summary>
    /// The order must match the group's toggles: Small is toggle 0 and Large is toggle 1.
    /// </summary>
    private static readonly List<ModelSize> ModelSizes = new()
    {
        ModelSize.Small,
        ModelSize.Large,
    };

    private RadioGroup radioGroup;

    private void Awake()
    {
        radioGroup = GetComponent<RadioGroup>();
        radioGroup.ActiveToggleChanged += OnActiveToggleChanged;
    }

    private void OnDisable()
    {
        global::AppEvents.ModelSize.Changed -= OnModelSizeChanged;
    }

    private void OnEnable()
    {
        global::AppEvents.ModelSize.Changed += OnModelSizeChanged;
        OnModelSizeChanged();
    }

    private void OnModelSizeChanged()
    {
        // Selecting without notify keeps ActiveToggleChanged from writing the same value back. For
        // example, Large gives index 1, so the second toggle is turned on.
        radioGroup
            .Toggles[
                ModelSizes.IndexOf(
                    global::AppEvents
                        .ModelSize)]
            .SetIsOnWithoutNotify(true);
    }

    private void OnActiveToggleChanged(Toggle toggle)
    {
        global::AppEvents.ModelSize.Value =
            ModelSizes[
                radioGroup.Toggles.IndexOf(toggle)];
    }
}
}
