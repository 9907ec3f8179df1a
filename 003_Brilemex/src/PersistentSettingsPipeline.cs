/*
 * Fills a dropdown with every mocap pipeline name and writes the chosen one into Settings.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace Brilemex
{
[RequireComponent(typeof(TMP_Dropdown))]
public sealed class PersistentSettingsPipeline : MonoBehaviour
{
    /// <summary>
    /// Holds all enum values in declaration order, and the dropdown index maps directly into this
    /// list.
    /// </summary>
    private static readonly List<MocapTools.MocapVersion> Pipelines =
        System.Enum.GetValues(typeof(MocapTools.MocapVersion)).Cast<MocapTools.MocapVersion>()
            .ToList();

    private static readonly List<TMP_Dropdown.OptionData> PipelineOptions =
        Pipelines.Select(x => new TMP_Dropdown.OptionData(x.ToString())).ToList();

    private TMP_Dropdown dropdown;

    private void Awake()
    {
        dropdown = GetComponent<TMP_Dropdown>();
    }

    private void OnEnable()
    {
        dropdown.options = PipelineOptions;
        // Setting the value without notify keeps the listener below from firing for the value that
        // is already stored.
        dropdown.SetValueWithoutNotify(
            Pipelines.IndexOf(Settings.CurrentPipeline));
        dropdown.onValueChanged.AddListener(index =>
        {
            Settings.CurrentPipeline.Value =
                Pipelines[index];
        });
    }
}
}
