/*
 * Fills a TextMeshPro dropdown with processing pipelines and keeps it in step with three settings:
 * CurrentPipeline, DraftTracking and MotionOnly. In Awake it builds a list of options in the same
 * order as the dropdown entries, selects the entry that matches the stored settings and hooks up
 * the change handler. When the user picks an entry, its pipeline and two flags are written back to
 * the settings. A tooltip found in a parent object gets that option's explanation added after its
 * original text.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Brilemex
{
    public class PipelineSelector : MonoBehaviour
    {
        [SerializeField]
        private TMP_Dropdown dropdown;

        /// <summary>
        /// Index i here matches dropdown entry i, so a dropdown index can be used directly to look
        /// up the option behind it.
        /// </summary>
        private readonly List<PipelineOption> pipelineOptions =
            new List<PipelineOption>();

        private CurrentProject currentProject;
        private OnHoverPrefabTooltip tooltip;
        private string baseTooltipText;

        /// <summary>
        /// The steps run in a fixed order. Options must exist before the stored selection is
        /// matched, and the base tooltip text must be captured before UpdateTooltip first combines
        /// it.
        /// </summary>
        private void Awake()
        {
            currentProject =
                FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);

            // The dropdown on this same GameObject replaces whatever reference was serialized, and
            // its entries are cleared so they are built only from the list below.
            dropdown = GetComponent<TMP_Dropdown>();
            dropdown.options.Clear();

            pipelineOptions.Clear();

            // Without a CurrentProject in the scene no options are built, so the dropdown stays
            // empty.
            if (currentProject != null)
            {
                foreach (MocapTools.MocapVersion pipeline in
                        System.Enum.GetValues(typeof(MocapTools.MocapVersion))
                    )
                {
                    // Versions for which IsNotThirdVersion is true are left out of the dropdown.
                    if (MocapTools.IsNotThirdVersion(pipeline))
                        continue;

                    // Third is split into three entries that differ only in their draft and
                    // motion-only flags. Motion Only is the only entry with the motion-only flag,
                    // and Fast Clean is the only entry with the draft flag.
                    if (pipeline == MocapTools.MocapVersion.Third)
                    {
                        pipelineOptions.Add(
                            new PipelineOption(
                                pipeline,
                                false,
                                true,
                                "Motion Only",
                                "Tracks every frame with only basic fixes\n(gaps, floor, planted feet). No Harmony clean-up,\nso you can clean the motion in your own tools."
                            )
                        );
                        pipelineOptions.Add(
                            new PipelineOption(
                                pipeline,
                                true,
                                false,
                                "Fast Clean",
                                "Tracks every 2nd frame, fills in the rest,\nthen cleans with Harmony. Quickest."
                            )
                        );
                        pipelineOptions.Add(
                            new PipelineOption(
                                pipeline,
                                false,
                                false,
                                "Deep Clean",
                                "Tracks every frame, then cleans with Harmony.\nBest quality, slower."
                            )
                        );
                    }
                    else
                    {
                        // Any other version that was not skipped gets a single entry with no flags
                        // and an empty explanation.
                        pipelineOptions.Add(
                            new PipelineOption(
                                pipeline,
                                false,
                                false,
                                MocapTools.GetVersionName(pipeline),
                                ""
                            )
                        );
                    }
                }

                foreach (PipelineOption option in pipelineOptions)
                {
                    dropdown.options.Add(
                        new TMP_Dropdown.OptionData(option.Label)
                    );
                }
            }

            // A stored pipeline that the list would leave out is replaced with Third, so the
            // matching loop below can still find an entry.
            if (MocapTools.IsNotThirdVersion(Settings.CurrentPipeline.Value))
            {
                Settings.CurrentPipeline.Value =
                    MocapTools.MocapVersion.Third;
            }

            tooltip =
                GetComponentInParent<OnHoverPrefabTooltip>(true);

            if (tooltip != null)
            {
                // Captured once here, so repeated selections replace the added explanation instead
                // of stacking explanations onto each other.
                baseTooltipText =
                    tooltip.tooltipText;
            }

            dropdown.onValueChanged.AddListener(OnDropdownValueChanged);

            // Stays at the first entry when no option matches the stored settings.
            int selectedIndex = 0;
            for (int i = 0; i < pipelineOptions.Count; i++)
            {
                PipelineOption option = pipelineOptions[i];
                if (option.Pipeline == Settings.CurrentPipeline.Value)
                {
                    bool optionMotionOnly = Settings.MotionOnly.P93d0a41124824346d1b0059bb4bd58230bedad4396e4016c8993f8fba8469003;
                    // With MotionOnly set, only the motion-only entry matches. Otherwise the entry
                    // must not be motion-only and its draft flag must equal DraftTracking; for
                    // example, MotionOnly false with DraftTracking true selects Fast Clean.
                    bool matches = optionMotionOnly
                        ? option.IsMotionOnly
                        : (!option.IsMotionOnly &&
                           option.IsDraft ==
                           Settings.DraftTracking.P93d0a41124824346d1b0059bb4bd58230bedad4396e4016c8993f8fba8469003);
                    if (matches)
                    {
                        selectedIndex = i;
                        break;
                    }
                }
            }

            // Setting the value without notification keeps OnDropdownValueChanged from running and
            // writing the settings back during startup.
            dropdown.SetValueWithoutNotify(selectedIndex);
            // This guards the empty-list case, where index 0 would be out of range.
            if (selectedIndex < pipelineOptions.Count)
                UpdateTooltip(
                    pipelineOptions[selectedIndex]
                );
        }

        private void OnDropdownValueChanged(int index)
        {
            // Ignores indices with no matching option, for example when the list was never filled.
            if (index < 0 || index >= pipelineOptions.Count) return;
            PipelineOption option = pipelineOptions[index];
            // All three settings are written together, so picking Motion Only also clears
            // DraftTracking, and a single-entry version clears both flags.
            Settings.CurrentPipeline.Value = option.Pipeline;
            Settings.DraftTracking.P93d0a41124824346d1b0059bb4bd58230bedad4396e4016c8993f8fba8469003 = option.IsDraft;
            Settings.MotionOnly.P93d0a41124824346d1b0059bb4bd58230bedad4396e4016c8993f8fba8469003 = option.IsMotionOnly;
            UpdateTooltip(option);
        }

        /// <summary>
        /// With base text "Pipeline" and explanation "X" the tooltip becomes "Pipeline\nX". An
        /// empty explanation restores the base text alone, and an empty base leaves just the
        /// explanation.
        /// </summary>
        private void UpdateTooltip(PipelineOption option)
        {
            if (tooltip == null) return;
            tooltip.tooltipText =
                string.IsNullOrEmpty(option.Explanation)
                    ? baseTooltipText
                    : string.IsNullOrEmpty(baseTooltipText)
                        ? option.Explanation
                        : baseTooltipText + "\n" + option.Explanation;
        }

        /// <summary>
        /// Holds one dropdown entry: the pipeline with its draft and motion-only flags to write to
        /// the settings, plus the label shown in the list and the tooltip explanation.
        /// </summary>
        private readonly struct PipelineOption
        {
            public PipelineOption(
                MocapTools.MocapVersion pipeline,
                bool draft,
                bool motionOnly,
                string label,
                string explanation
            )
            {
                Pipeline = pipeline;
                IsDraft = draft;
                IsMotionOnly = motionOnly;
                Label = label;
                Explanation = explanation;
            }

            public readonly MocapTools.MocapVersion Pipeline;

            public readonly bool IsDraft;

            public readonly bool IsMotionOnly;

            public readonly string Label;

            public readonly string Explanation;
        }
    }
}
