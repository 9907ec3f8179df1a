/*
 * Keeps user-made avatar bone presets as JSON files in a folder under
 * Application.persistentDataPath. The list is loaded on the first access to Presets and then
 * cached. AddPreset and RemovePreset change that cached list and then rebuild the whole folder
 * from it, so the files track the list in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using UnityEngine;
using TriLibCore.Mappers;

namespace Brilemex
{
    public static class CustomPresetStore
    {
        /// <summary>
        /// Null until Presets is first read; after that, every member works on this one list.
        /// </summary>
        [CanBeNull] private static List<AvatarPresets.BonePreset> presetsLoaded;

        public static int PresetCount => Presets.Count;

        [NotNull]
        private static string CustomAvatarMappingPath => Path.Combine(Application.persistentDataPath, "CustomAvatarMappings");
        [NotNull]
        private static List<AvatarPresets.BonePreset> Presets => presetsLoaded ??= ReadAll();

        public static void AddPreset([NotNull] AvatarPresets.BonePreset preset)
        {
            Presets.Add(preset);
            UpdateAll(Presets);
        }

        /// <summary>
        /// The index follows the cached list order; an index outside 0 to PresetCount-1 throws.
        /// </summary>
        public static AvatarPresets.BonePreset GetPreset(int index) => Presets[index];

        public static void RemovePreset([NotNull] AvatarPresets.BonePreset preset)
        {
            // List.Remove drops only the first equal entry and does nothing if none matches, yet
            // the folder is rewritten either way.
            Presets.Remove(preset);
            UpdateAll(Presets);
        }

        [NotNull]
        private static List<AvatarPresets.BonePreset> ReadAll()
        {
            Directory.CreateDirectory(CustomAvatarMappingPath);
            // Every file in the folder is read, in the order EnumerateFiles yields them.
            var mappers = Directory.EnumerateFiles(CustomAvatarMappingPath).ToArray();
            var presets = new List<ByNameHumanoidAvatarMapper>(mappers.Length);
            foreach (var mapper in mappers)
            {
                try
                {
                    var preset = ScriptableObject.CreateInstance<ByNameHumanoidAvatarMapper>();
                    JsonUtility.FromJsonOverwrite(File.ReadAllText(mapper, Encoding.UTF8), preset);
                    presets.Add(preset);
                }
                catch (Exception exception)
                {
                    // A file that throws while being read or parsed is logged and skipped, so one
                    // bad file does not stop the others from loading.
                    Debug.LogException(exception);
                }
            }

            // Names come from position among the files that loaded, starting at 1. Names can
            // therefore shift between runs when files are added, removed or fail to load.
            return presets.Select((mapper, i) => AvatarPresets.BonePreset.FromMapper($"Custom Preset ({i + 1})", mapper, true)).ToList();
        }

        private static void UpdateAll([NotNull] List<AvatarPresets.BonePreset> presets)
        {
            if (Directory.Exists(CustomAvatarMappingPath))
            {
                // Deleting and recreating the folder keeps files of removed presets from
                // lingering. The files are then named 0.json, 1.json and so on by list position.
                Directory.Delete(CustomAvatarMappingPath, true);
            }

            Directory.CreateDirectory(CustomAvatarMappingPath);
            for (var i = 0; i < presets.Count; i++)
            {
                var preset = presets[i].CreateMapper();
                File.WriteAllText(Path.Combine(CustomAvatarMappingPath, $"{i}.json"), JsonUtility.ToJson(preset), Encoding.UTF8);
                // The mapper from CreateMapper is needed only to produce the JSON and is destroyed
                // right after it is written.
                UnityEngine.Object.Destroy(preset);
            }
        }
    }
}
