/*
 * Lists every visible bone-mapping preset as a category with one row per bone-to-name pair, and
 * shows itself when LoadingOverlay reports bone-mapping changes. CustomAwake subscribes once and
 * builds the list right away; each preset change destroys and rebuilds all rows. Presets at or
 * past AvatarPresets.PresetCount get a header button that asks for confirmation, then removes the
 * entry from both preset lists and the store and rebuilds the list.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class AvatarMappingsInfoPopUpPanel : MonoBehaviour, IAwakeable
    {
        [SerializeField] private BoneMappingInfo BoneMappingInfoPrefab;

        [SerializeField] private Transform AddMappingCategory;

        [SerializeField] private MappingCategory AddMappingCategoryPrefab;

        /// <summary>
        /// Guards CustomAwake so that a second call does not register the listeners twice.
        /// </summary>
        private bool BoneMappingsChangedInvoked;

        public void CustomAwake()
        {
            if (BoneMappingsChangedInvoked) return;
            BoneMappingsChangedInvoked = true;

            LoadingOverlay.OnBoneMappingsChanged.AddListener(Open);

            LoadingOverlay.OnBoneMappingPresetsChanged.AddListener(OnBoneMappingPresetsChanged);
            OnBoneMappingPresetsChanged();
        }

        private void OnDestroy()
        {
            LoadingOverlay.OnBoneMappingsChanged.RemoveListener(Open);
            LoadingOverlay.OnBoneMappingPresetsChanged.RemoveListener(OnBoneMappingPresetsChanged);
        }

        private void OnBoneMappingPresetsChanged()
        {
            // Erase all guis from Add Mapping Category
            TransformExtensions.DestroyChildren(AddMappingCategory);

            // Instantiate new mapping category for each preset.
            for (int i = 0; i < AvatarPresets.BestPresetMapper.Presets.Count; i++)
            {
                var preset = AvatarPresets.BestPresetMapper.Presets[i];
                // No need to show hidden presets in the list.
                if (!preset.Visible) continue;
                var mappingCategory = Instantiate(
                    AddMappingCategoryPrefab,
                    AddMappingCategory
                );
                mappingCategory.titleLabel.text = preset.Name;
                // Only indexes from PresetCount upward are deletable; with PresetCount 3, presets
                // 0 to 2 show no delete button and index 4 does.
                bool interactable = i >= AvatarPresets.PresetCount;
                mappingCategory.headerButton.gameObject.SetActive(interactable);
                if (interactable)
                {
                    // Copies the loop counter because a lambda capturing i would share one
                    // variable, which equals Presets.Count once the loop ends.
                    int index = i;
                    mappingCategory.headerButton.onClick.AddListener(() =>
                        {
                            UnityEngine.Object.FindAnyObjectByType<CurrentProject>()
                                .ShowMessageDialog(
                                    $"Are you sure you want to delete \"{preset.Name}\"?",
                                    "You can't undo this action.", "Delete", () =>
                                    {
                                        // Removes the same index from both lists so they stay
                                        // aligned, then rebuilds, which gives each remaining
                                        // preset a fresh captured index.
                                        AvatarPresets.BestPresetMapper.Presets
                                            .RemoveAt(index);
                                        AvatarPresets.RootBoneMapper.BoneNames
                                            .RemoveAt(index);

                                        CustomPresetStore.RemovePreset(preset);
                                        OnBoneMappingPresetsChanged();
                                    }, "Cancel", null, null);
                        }
                    );
                }

                // Each pair becomes one row, with the bone enum name as the description and the
                // mapped name as the title.
                foreach ((HumanBodyBones bone, string bone2) in preset.BoneMappings)
                {
                    var info = Instantiate(
                        BoneMappingInfoPrefab,
                        mappingCategory.content.transform
                    );
                    info.descriptionLabel.text = bone.ToString();
                    info.titleLabel.text = bone2;
                }
            }
        }

        private void Open()
        {
            gameObject.SetActive(true);
        }
    }
}
