/*
 * Builds a fixed catalogue of humanoid bone-name presets, each pairing Unity's HumanBodyBones
 * values with one bone name, and feeds them into two TriLib mappers. The first read of
 * PresetCount, BestPresetMapper or RootBoneMapper runs InitializeMappings, which creates both
 * mapper objects, registers 24 built-in presets in a fixed order and then appends every preset
 * held by CustomPresetStore. Each registration adds the preset to the best-preset mapper's Presets
 * list and its Hips bone name to the root bone mapper's BoneNames list, so the two lists grow in
 * step. BonePreset also converts to and from TriLib's by-name humanoid avatar mapper.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using TriLibCore.General;
using TriLibCore.Mappers;
using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// All state lives in static fields shared by every caller. InitializeMappings calls
    /// ScriptableObject.CreateInstance, which Unity allows only on the main thread, so the first
    /// read of any of the three lazy properties has to happen there.
    /// </summary>
    public static class AvatarPresets
    {
        /// <summary>
        /// Constant true that CreateMapper copies into CaseInsensitive, so every mapper built from
        /// a preset matches bone names regardless of letter case. Being const, its value is
        /// compiled directly into any code that reads it.
        /// </summary>
        public const bool IsEnabled = true;
        /// <summary>
        /// Comparison mode written into each mapper that CreateMapper builds. With LeftEqualsRight
        /// plus the case-insensitive flag, a model bone called "lefthand" matches the preset name
        /// "LeftHand".
        /// </summary>
        public const StringComparisonMode DefaultComparisonMode = StringComparisonMode.LeftEqualsRight;

        /// <summary>
        /// Number of presets added through RegisterPreset. It is null until InitializeMappings
        /// runs, which is the test PresetCount uses to decide whether to initialize. It goes up by
        /// one per RegisterPreset call, so it is 24 after initialization; presets appended by the
        /// custom-preset loop in InitializeMappings do not change it.
        /// </summary>
        private static int? _bestPresetBonesMappingsCount;

        /// <summary>
        /// Named list of (human bone, bone name) pairs plus a visibility flag. The fields are
        /// readonly, but the constructor stores the caller's array and BoneMappings returns that
        /// same array, so any change made to it through either path shows up in the preset.
        /// </summary>
        public sealed class BonePreset
        {
            /// <summary>
            /// Pairs in declaration order. Nothing here rejects two pairs for the same human bone:
            /// RootBoneName would use the first Hips pair it meets, and CreateMapper would emit a
            /// BoneMapping for each pair.
            /// </summary>
            private readonly (HumanBodyBones HumanBone, string BoneName)[] _mappings;
            /// <summary>
            /// Display name. It does not have to be unique, since two built-in presets below use
            /// the same string.
            /// </summary>
            private readonly string _name;
            /// <summary>
            /// Exposed through Visible. Nothing in this class reads it, so hidden presets (those
            /// constructed with false) are registered exactly like visible ones.
            /// </summary>
            private readonly bool _visible;

            /// <summary>
            /// Stores the arguments without copying or checking them. A null mappings array is
            /// accepted here and only throws later, when RootBoneName or CreateMapper walks it.
            /// visible defaults to true, so only presets that pass false are hidden.
            /// </summary>
            public BonePreset(string name, (HumanBodyBones HumanBone, string BoneName)[] mappings, bool visible = true)
            {
                _name = name;
                _mappings = mappings;
                _visible = visible;
            }

            /// <summary>
            /// Returns the stored array itself, not a copy.
            /// </summary>
            public (HumanBodyBones HumanBone, string BoneName)[] BoneMappings => _mappings;

            public string Name => _name;

            public bool Visible => _visible;

            /// <summary>
            /// Searches the pairs for the first one whose HumanBone is Hips and returns its bone
            /// name; for the preset containing (Hips, "Bip01") this gives "Bip01". When there is no
            /// Hips pair, Array.Find returns the default tuple, whose BoneName is null, so the
            /// result is null. Every built-in preset in this class has a Hips pair.
            /// </summary>
            public string RootBoneName => Array.Find(_mappings, m => m.HumanBone == HumanBodyBones.Hips).BoneName;

            /// <summary>
            /// Builds a preset from an existing TriLib by-name mapper. Entries whose BoneNames is
            /// null are skipped. Every other entry must list exactly one name, otherwise an
            /// ArgumentException naming mapper is thrown. ToArray runs the projection before the
            /// constructor, so a bad entry throws before any preset exists. Only the human bone and
            /// the first name survive, so HumanLimit settings are dropped. Example: entries (Hips,
            /// ["Hips"]) and (Spine, null) give the single pair (Hips, "Hips").
            /// </summary>
            public static BonePreset FromMapper(string name, ByNameHumanoidAvatarMapper mapper, bool visible = true)
                => new(
                    name,
                    mapper.BonesMapping.Where(b => b.BoneNames != null).Select(b =>
                    {
                        var humanBone = b.HumanBone;
                        // Both an empty name array and one with two or more names end up here,
                        // because only a single name can become the pair's bone name.
                        if (b.BoneNames.Length != 1)
                            throw new ArgumentException("Multiple bones per human body bone is not supported.", nameof(mapper));
                        // Index 0 exists because the check above lets through only a length of
                        // one. The unnamed tuple converts to the constructor's (HumanBone,
                        // BoneName) element type.
                        return (humanBone, b.BoneNames[0]);
                    }).ToArray(),
                    visible);

            /// <summary>
            /// Builds a new TriLib mapper from this preset on every call. Nothing caches the
            /// result, so each call creates a separate ScriptableObject that belongs to the caller.
            /// </summary>
            public ByNameHumanoidAvatarMapper CreateMapper()
            {
                // Unity ScriptableObjects are made through CreateInstance. Creating one with new
                // would not give a properly initialized object.
                var mapper = ScriptableObject.CreateInstance<ByNameHumanoidAvatarMapper>();
                // Whole-name comparison taken from DefaultComparisonMode, combined with the case
                // flag on the next line.
                mapper.stringComparisonMode = DefaultComparisonMode;
                // IsEnabled is true, so a model bone named "LEFTHAND" matches the preset name
                // "LeftHand".
                mapper.CaseInsensitive = IsEnabled;
                // Emits one BoneMapping per pair, in pair order, each with a single candidate name
                // and a HumanLimit set to use default values. Example: (LeftHand, "LeftHand")
                // becomes BoneMapping(LeftHand, default limit, ["LeftHand"]). That one-name shape
                // is exactly what FromMapper accepts, so FromMapper(name, preset.CreateMapper())
                // gives back the same pairs.
                mapper.BonesMapping = _mappings
                    .Select(mapping => new BoneMapping(mapping.HumanBone, new HumanLimit { useDefaultValues = true }, new[] { mapping.BoneName })).ToList();
                return mapper;
            }
        }

        /// <summary>
        /// Mapper that holds every registered preset, created lazily and null until
        /// InitializeMappings runs. It is a Unity object, so the == null test in BestPresetMapper
        /// is also true once the object has been destroyed, and that triggers a rebuild.
        /// </summary>
        [CanBeNull] private static BestPresetByNameHumanoidAvatarMapper _bestPresetHumanoidAvatarMapper;
        /// <summary>
        /// Mapper whose BoneNames list collects each preset's Hips bone name, appended in the same
        /// order as the presets. Names repeat: the built-in presets add "Hips" five times and
        /// "Root" five times.
        /// </summary>
        [CanBeNull] private static ByNameRootBoneMapper _bestPresetRootBoneMapper;

        /// <summary>
        /// Number of presets registered through RegisterPreset; the first read triggers
        /// initialization. It tests only whether the count exists, so unlike the other two
        /// properties it does not rebuild mappers that Unity has destroyed.
        /// </summary>
        public static int PresetCount
        {
            get
            {
                // HasValue is false only before the first InitializeMappings, which assigns 0
                // before registering anything.
                if (!_bestPresetBonesMappingsCount.HasValue) InitializeMappings();
                // The value is set by this point. After a plain initialization it is 24, and it is
                // higher only if RegisterPreset was called again afterwards.
                return _bestPresetBonesMappingsCount.Value;
            }
        }

        /// <summary>
        /// The NotNull annotation holds because the getter rebuilds the mappers whenever this field
        /// reads as null, whether it was never created or was destroyed by Unity.
        /// </summary>
        [NotNull]
        public static BestPresetByNameHumanoidAvatarMapper BestPresetMapper
        {
            get
            {
                // Unity's overloaded equality on UnityEngine.Object makes this true both for an
                // unassigned field and for a destroyed instance. In either case InitializeMappings
                // rebuilds all three fields, so a RootBoneMapper reference taken earlier then
                // points to the old object.
                if (_bestPresetHumanoidAvatarMapper == null) InitializeMappings();
                return _bestPresetHumanoidAvatarMapper;
            }
        }

        /// <summary>
        /// Uses the same lazy pattern as BestPresetMapper. A rebuild started here also replaces the
        /// best-preset mapper and resets the count, because InitializeMappings always rebuilds all
        /// three together.
        /// </summary>
        [NotNull]
        public static ByNameRootBoneMapper RootBoneMapper
        {
            get
            {
                // Checks only this mapper's field, so if only this mapper was destroyed, the
                // rebuild still recreates the best-preset mapper as well.
                if (_bestPresetRootBoneMapper == null) InitializeMappings();
                return _bestPresetRootBoneMapper;
            }
        }

        /// <summary>
        /// Creates both mappers, resets the count, registers the built-in presets and then appends
        /// the custom ones. Both mappers must exist before the first RegisterPreset call, which
        /// writes to them without a null check. Running it again replaces the field values with new
        /// mapper instances, so presets that outside code added through RegisterPreset before the
        /// rebuild are not carried over.
        /// </summary>
        private static void InitializeMappings()
        {
            // Has to run before the registrations below, because each RegisterPreset appends to
            // this mapper's BoneNames.
            _bestPresetRootBoneMapper = ScriptableObject.CreateInstance<ByNameRootBoneMapper>();
            // Likewise has to exist before the first RegisterPreset, which appends to its Presets.
            _bestPresetHumanoidAvatarMapper = ScriptableObject.CreateInstance<BestPresetByNameHumanoidAvatarMapper>();
            // Reset to 0 so the increments in RegisterPreset count from zero on every rebuild.
            // Setting it also marks initialization as done for PresetCount.
            _bestPresetBonesMappingsCount = 0;

            // The order of these 24 calls fixes each preset's index in Presets and in BoneNames.
            // This preset is index 0 and the last call is index 23.
            RegisterPreset(MixamoMapping);
            // Index 1. It has the same bone names as index 0 except for the two eyes.
            RegisterPreset(ReadyPlayerMeMapping);
            // Index 2. It is the preset whose bone names equal the HumanBodyBones member names.
            RegisterPreset(UnityMapping);
            RegisterPreset(UnderscoreMapping);
            RegisterPreset(UnrealMapping);
            // This biped preset and the next one share the spine names and the "Bip01" root, and
            // differ only in whether the side letter comes before or after the limb and finger
            // names.
            RegisterPreset(Max3DsProMapping);
            RegisterPreset(Max3DsProFlippedMapping);
            // This preset and a hidden one registered a few calls later both contribute "root.x"
            // to the root list.
            RegisterPreset(AutoRigProMapping);
            RegisterPreset(BlenderRigify);
            // From here on visible and hidden presets are mixed. Hidden ones go through the same
            // RegisterPreset path and are counted like the rest.
            RegisterPreset(BlueHarborStudioMapping);
            RegisterPreset(NorlafenMapping);
            RegisterPreset(DazStudioMapping);
            RegisterPreset(DazUnityBridgeMapping);
            RegisterPreset(VelsanorMapping);
            RegisterPreset(RiversideFilmInstituteMapping);
            RegisterPreset(NorthfieldArtsAcademyMapping);
            // This entry and the one registered at index 22 hold identical names and pairs, so the
            // best-preset list holds two entries that look the same.
            RegisterPreset(RobloxMapping);
            // The next five calls register hidden presets, all with the Hips name "Root", so
            // "Root" enters the root list five times in a row.
            RegisterPreset(SolteriaHandMapping);
            RegisterPreset(SolteriaGigaChadMapping);
            RegisterPreset(SolteriaGolferMapping);
            RegisterPreset(SolteriaWhateverCarMapping);
            RegisterPreset(SolteriaBearCharacterMapping);
            RegisterPreset(RobloxMapping2018);
            RegisterPreset(VelberiaMapping);

            // Custom presets come after all built-ins, so their indices start at 24. The loop
            // condition re-reads the store's count on each pass. The loop runs only during
            // initialization, so presets added to the store later are not seen until the mappers
            // are rebuilt.
            for (int i = 0; i < CustomPresetStore.PresetCount; i++)
            {
                // Fetches the store's presets one index at a time, from 0 up to the store's count
                // minus one.
                var preset = CustomPresetStore.GetPreset(i);
                // Added directly rather than through RegisterPreset, so the count behind
                // PresetCount stays at the built-in total.
                _bestPresetHumanoidAvatarMapper.Presets.Add(preset);
                // Appended right after its preset, which keeps custom presets in step between
                // Presets and BoneNames just like the built-ins.
                _bestPresetRootBoneMapper.BoneNames.Add(preset.RootBoneName);
            }
        }

        /// <summary>
        /// Appends one preset to both mappers and counts it. It needs InitializeMappings to have
        /// created the mappers first, otherwise the first line throws NullReferenceException, so
        /// callers elsewhere in the assembly should read BestPresetMapper beforehand. Nothing
        /// checks for duplicates: registering the same preset twice adds it twice and adds 2 to the
        /// count.
        /// </summary>
        internal static void RegisterPreset(BonePreset mapping)
        {
            // Added in the same call as its root name, so for presets registered here the n-th
            // preset and the n-th root name belong together.
            _bestPresetHumanoidAvatarMapper.Presets.Add(mapping);
            _bestPresetRootBoneMapper.BoneNames.Add(mapping.RootBoneName);
            // The only place the count changes apart from the reset to 0; the custom-preset loop
            // does not touch it.
            _bestPresetBonesMappingsCount++;
        }

        #region Bone Mappings Lists

        /// <summary>
        /// Static readonly presets are built during type initialization, before any code reads
        /// them, so InitializeMappings always finds them set even though they are declared after
        /// it. This hidden preset has 45 pairs: no UpperChest, no eyes and no little fingers, so
        /// those human bones stay unmapped. Its root "root.x" and most limb names match the next
        /// preset's, its finger names add a "c_" prefix, and its Chest is "spine_02.x", which the
        /// next preset uses for UpperChest.
        /// </summary>
        private static readonly BonePreset VelsanorMapping = new("Velsanor", new[]
        {
            // Core
            (HumanBodyBones.Hips, "root.x"),
            (HumanBodyBones.Spine, "spine_01.x"),
            (HumanBodyBones.Chest, "spine_02.x"),
            (HumanBodyBones.Head, "head.x"),
            (HumanBodyBones.Neck, "neck.x"),
            
            // Left arm
            (HumanBodyBones.LeftShoulder, "shoulder.l"),
            (HumanBodyBones.LeftUpperArm, "arm_stretch.l"),
            (HumanBodyBones.LeftLowerArm, "forearm_stretch.l"),
            (HumanBodyBones.LeftHand, "hand.l"),
            
            // Right arm
            (HumanBodyBones.RightShoulder, "shoulder.r"),
            (HumanBodyBones.RightUpperArm, "arm_stretch.r"),
            (HumanBodyBones.RightLowerArm, "forearm_stretch.r"),
            (HumanBodyBones.RightHand, "hand.r"),
            
            // Left Leg
            (HumanBodyBones.LeftUpperLeg, "thigh_stretch.l"),
            (HumanBodyBones.LeftLowerLeg, "leg_stretch.l"),
            (HumanBodyBones.LeftFoot, "foot.l"),
            (HumanBodyBones.LeftToes, "toes_01.l"),
            
            // Right Leg
            (HumanBodyBones.RightUpperLeg, "thigh_stretch.r"),
            (HumanBodyBones.RightLowerLeg, "leg_stretch.r"),
            (HumanBodyBones.RightFoot, "foot.r"),
            (HumanBodyBones.RightToes, "toes_01.r"),
            
            // Left fingers
            (HumanBodyBones.LeftThumbProximal, "c_thumb1.l"),
            (HumanBodyBones.LeftThumbIntermediate, "c_thumb2.l"),
            (HumanBodyBones.LeftThumbDistal, "c_thumb3.l"),
            (HumanBodyBones.LeftIndexProximal, "c_index1.l"),
            (HumanBodyBones.LeftIndexIntermediate, "c_index2.l"),
            (HumanBodyBones.LeftIndexDistal, "c_index3.l"),
            (HumanBodyBones.LeftMiddleProximal, "c_middle1.l"),
            (HumanBodyBones.LeftMiddleIntermediate, "c_middle2.l"),
            (HumanBodyBones.LeftMiddleDistal, "c_middle3.l"),
            (HumanBodyBones.LeftRingProximal, "c_ring1.l"),
            (HumanBodyBones.LeftRingIntermediate, "c_ring2.l"),
            (HumanBodyBones.LeftRingDistal, "c_ring3.l"),
            
            // Right fingers
            (HumanBodyBones.RightThumbProximal, "c_thumb1.r"),
            (HumanBodyBones.RightThumbIntermediate, "c_thumb2.r"),
            (HumanBodyBones.RightThumbDistal, "c_thumb3.r"),
            (HumanBodyBones.RightIndexProximal, "c_index1.r"),
            (HumanBodyBones.RightIndexIntermediate, "c_index2.r"),
            (HumanBodyBones.RightIndexDistal, "c_index3.r"),
            (HumanBodyBones.RightMiddleProximal, "c_middle1.r"),
            (HumanBodyBones.RightMiddleIntermediate, "c_middle2.r"),
            (HumanBodyBones.RightMiddleDistal, "c_middle3.r"),
            (HumanBodyBones.RightRingProximal, "c_ring1.r"),
            (HumanBodyBones.RightRingIntermediate, "c_ring2.r"),
            (HumanBodyBones.RightRingDistal, "c_ring3.r"),
        }, false);

        /// <summary>
        /// Visible preset with 52 pairs covering the spine, all four limbs and all fifteen finger
        /// bones per hand, with no eyes. Every name ends in ".l", ".r" or ".x"; with CreateMapper's
        /// case-insensitive matching, "hand.l" also matches "Hand.L". RootBoneName returns
        /// "root.x".
        /// </summary>
        private static readonly BonePreset AutoRigProMapping = new("Auto Rig Pro", new[]
        {
            // Core bone mappings
            (HumanBodyBones.Head, "head.x"),
            (HumanBodyBones.Neck, "neck.x"),
            (HumanBodyBones.Chest, "spine_03.x"),
            (HumanBodyBones.UpperChest, "spine_02.x"),
            (HumanBodyBones.Spine, "spine_01.x"),
            (HumanBodyBones.Hips, "root.x"),
            
            // Left arm
            (HumanBodyBones.LeftShoulder, "shoulder.l"),
            (HumanBodyBones.LeftUpperArm, "arm_stretch.l"),
            (HumanBodyBones.LeftLowerArm, "forearm_stretch.l"),
            (HumanBodyBones.LeftHand, "hand.l"),
            
            // Right arm
            (HumanBodyBones.RightShoulder, "shoulder.r"),
            (HumanBodyBones.RightUpperArm, "arm_stretch.r"),
            (HumanBodyBones.RightLowerArm, "forearm_stretch.r"),
            (HumanBodyBones.RightHand, "hand.r"),
            
            // Left Leg
            (HumanBodyBones.LeftUpperLeg, "thigh_stretch.l"),
            (HumanBodyBones.LeftLowerLeg, "leg_stretch.l"),
            (HumanBodyBones.LeftFoot, "foot.l"),
            (HumanBodyBones.LeftToes, "toes_01.l"),
            
            // Right Leg
            (HumanBodyBones.RightUpperLeg, "thigh_stretch.r"),
            (HumanBodyBones.RightLowerLeg, "leg_stretch.r"),
            (HumanBodyBones.RightFoot, "foot.r"),
            (HumanBodyBones.RightToes, "toes_01.r"),
            
            // Fingers
            (HumanBodyBones.LeftThumbProximal, "thumb1.l"),
            (HumanBodyBones.LeftThumbIntermediate, "thumb2.l"),
            (HumanBodyBones.LeftThumbDistal, "thumb3.l"),
            (HumanBodyBones.LeftIndexProximal, "index1.l"),
            (HumanBodyBones.LeftIndexIntermediate, "index2.l"),
            (HumanBodyBones.LeftIndexDistal, "index3.l"),
            (HumanBodyBones.LeftMiddleProximal, "middle1.l"),
            (HumanBodyBones.LeftMiddleIntermediate, "middle2.l"),
            (HumanBodyBones.LeftMiddleDistal, "middle3.l"),
            (HumanBodyBones.LeftRingProximal, "ring1.l"),
            (HumanBodyBones.LeftRingIntermediate, "ring2.l"),
            (HumanBodyBones.LeftRingDistal, "ring3.l"),
            (HumanBodyBones.LeftLittleProximal, "pinky1.l"),
            (HumanBodyBones.LeftLittleIntermediate, "pinky2.l"),
            (HumanBodyBones.LeftLittleDistal, "pinky3.l"),
            (HumanBodyBones.RightThumbProximal, "thumb1.r"),
            (HumanBodyBones.RightThumbIntermediate, "thumb2.r"),
            (HumanBodyBones.RightThumbDistal, "thumb3.r"),
            (HumanBodyBones.RightIndexProximal, "index1.r"),
            (HumanBodyBones.RightIndexIntermediate, "index2.r"),
            (HumanBodyBones.RightIndexDistal, "index3.r"),
            (HumanBodyBones.RightMiddleProximal, "middle1.r"),
            (HumanBodyBones.RightMiddleIntermediate, "middle2.r"),
            (HumanBodyBones.RightMiddleDistal, "middle3.r"),
            (HumanBodyBones.RightRingProximal, "ring1.r"),
            (HumanBodyBones.RightRingIntermediate, "ring2.r"),
            (HumanBodyBones.RightRingDistal, "ring3.r"),
            (HumanBodyBones.RightLittleProximal, "pinky1.r"),
            (HumanBodyBones.RightLittleIntermediate, "pinky2.r"),
            (HumanBodyBones.RightLittleDistal, "pinky3.r"),

        });

        /// <summary>
        /// The spine is one chain of numbered names: Hips is "spine", and Spine, Chest, UpperChest,
        /// Neck and Head take "spine.001" to "spine.005" in that order, so RootBoneName returns
        /// "spine". Limb and finger names end in ".L" or ".R", and every finger other than the
        /// thumbs has an "f_" prefix, giving 52 pairs with no eyes.
        /// </summary>
        private static readonly BonePreset BlenderRigify = new("Blender Rigify", new[]
        {
            // Core bone mappings
            (HumanBodyBones.Head, "spine.005"),
            (HumanBodyBones.Neck, "spine.004"),
            (HumanBodyBones.UpperChest, "spine.003"),
            (HumanBodyBones.Chest, "spine.002"),
            (HumanBodyBones.Spine, "spine.001"),
            (HumanBodyBones.Hips, "spine"),
            
            // Left arm
            (HumanBodyBones.LeftShoulder, "shoulder.L"),
            (HumanBodyBones.LeftUpperArm, "upper_arm.L"),
            (HumanBodyBones.LeftLowerArm, "forearm.L"),
            (HumanBodyBones.LeftHand, "hand.L"),
            
            // Right arm
            (HumanBodyBones.RightShoulder, "shoulder.R"),
            (HumanBodyBones.RightUpperArm, "upper_arm.R"),
            (HumanBodyBones.RightLowerArm, "forearm.R"),
            (HumanBodyBones.RightHand, "hand.R"),
            
            // Left Leg
            (HumanBodyBones.LeftUpperLeg, "thigh.L"),
            (HumanBodyBones.LeftLowerLeg, "shin.L"),
            (HumanBodyBones.LeftFoot, "foot.L"),
            (HumanBodyBones.LeftToes, "toe.L"),
            
            // Right Leg
            (HumanBodyBones.RightUpperLeg, "thigh.R"),
            (HumanBodyBones.RightLowerLeg, "shin.R"),
            (HumanBodyBones.RightFoot, "foot.R"),
            (HumanBodyBones.RightToes, "toe.R"),
            
            // Fingers
            (HumanBodyBones.LeftThumbProximal, "thumb.01.L"),
            (HumanBodyBones.LeftThumbIntermediate, "thumb.02.L"),
            (HumanBodyBones.LeftThumbDistal, "thumb.03.L"),
            (HumanBodyBones.LeftIndexProximal, "f_index.01.L"),
            (HumanBodyBones.LeftIndexIntermediate, "f_index.02.L"),
            (HumanBodyBones.LeftIndexDistal, "f_index.03.L"),
            (HumanBodyBones.LeftMiddleProximal, "f_middle.01.L"),
            (HumanBodyBones.LeftMiddleIntermediate, "f_middle.02.L"),
            (HumanBodyBones.LeftMiddleDistal, "f_middle.03.L"),
            (HumanBodyBones.LeftRingProximal, "f_ring.01.L"),
            (HumanBodyBones.LeftRingIntermediate, "f_ring.02.L"),
            (HumanBodyBones.LeftRingDistal, "f_ring.03.L"),
            (HumanBodyBones.LeftLittleProximal, "f_pinky.01.L"),
            (HumanBodyBones.LeftLittleIntermediate, "f_pinky.02.L"),
            (HumanBodyBones.LeftLittleDistal, "f_pinky.03.L"),
            (HumanBodyBones.RightThumbProximal, "thumb.01.R"),
            (HumanBodyBones.RightThumbIntermediate, "thumb.02.R"),
            (HumanBodyBones.RightThumbDistal, "thumb.03.R"),
            (HumanBodyBones.RightIndexProximal, "f_index.01.R"),
            (HumanBodyBones.RightIndexIntermediate, "f_index.02.R"),
            (HumanBodyBones.RightIndexDistal, "f_index.03.R"),
            (HumanBodyBones.RightMiddleProximal, "f_middle.01.R"),
            (HumanBodyBones.RightMiddleIntermediate, "f_middle.02.R"),
            (HumanBodyBones.RightMiddleDistal, "f_middle.03.R"),
            (HumanBodyBones.RightRingProximal, "f_ring.01.R"),
            (HumanBodyBones.RightRingIntermediate, "f_ring.02.R"),
            (HumanBodyBones.RightRingDistal, "f_ring.03.R"),
            (HumanBodyBones.RightLittleProximal, "f_pinky.01.R"),
            (HumanBodyBones.RightLittleIntermediate, "f_pinky.02.R"),
            (HumanBodyBones.RightLittleDistal, "f_pinky.03.R"),

        });

        /// <summary>
        /// Hidden 52-pair preset whose side-prefixed words do not follow the human bone names:
        /// LeftShoulder is "left_collar", LeftUpperArm is "left_shoulder", LeftLowerArm is
        /// "left_elbow" and LeftHand is "left_wrist". Edits guided by the bone word alone therefore
        /// easily land on the wrong joint. Distal finger bones use names ending in ".001", and the
        /// root is "pelvis".
        /// </summary>
        private static readonly BonePreset RiversideFilmInstituteMapping = new("Riverside Film Institute", new[]
        {
            // Core
            (HumanBodyBones.Hips, "pelvis"),
            (HumanBodyBones.Spine, "spine1"),
            (HumanBodyBones.Chest, "spine2"),
            (HumanBodyBones.UpperChest, "spine3"),
            (HumanBodyBones.Head, "head"),
            (HumanBodyBones.Neck, "neck"),

            // Left arm
            (HumanBodyBones.LeftShoulder, "left_collar"),
            (HumanBodyBones.LeftUpperArm, "left_shoulder"),
            (HumanBodyBones.LeftLowerArm, "left_elbow"),
            (HumanBodyBones.LeftHand, "left_wrist"),

            // Right arm
            (HumanBodyBones.RightShoulder, "right_collar"),
            (HumanBodyBones.RightUpperArm, "right_shoulder"),
            (HumanBodyBones.RightLowerArm, "right_elbow"),
            (HumanBodyBones.RightHand, "right_wrist"),

            // Left leg
            (HumanBodyBones.LeftUpperLeg, "left_hip"),
            (HumanBodyBones.LeftLowerLeg, "left_knee"),
            (HumanBodyBones.LeftFoot, "left_ankle"),
            (HumanBodyBones.LeftToes, "left_ankle_1"),

            // Right leg
            (HumanBodyBones.RightUpperLeg, "right_hip"),
            (HumanBodyBones.RightLowerLeg, "right_knee"),
            (HumanBodyBones.RightFoot, "right_ankle"),
            (HumanBodyBones.RightToes, "right_ankle_1"),
            
            // Left fingers
            (HumanBodyBones.LeftThumbProximal, "left_thumb2"),
            (HumanBodyBones.LeftThumbIntermediate, "left_thumb3"),
            (HumanBodyBones.LeftThumbDistal, "left_thumb3.001"),
            (HumanBodyBones.LeftIndexProximal, "left_index2"),
            (HumanBodyBones.LeftIndexIntermediate, "left_index3"),
            (HumanBodyBones.LeftIndexDistal, "left_index3.001"),
            (HumanBodyBones.LeftMiddleProximal, "left_middle2"),
            (HumanBodyBones.LeftMiddleIntermediate, "left_middle3"),
            (HumanBodyBones.LeftMiddleDistal, "left_middle.001"),
            (HumanBodyBones.LeftRingProximal, "left_ring2"),
            (HumanBodyBones.LeftRingIntermediate, "left_ring3"),
            (HumanBodyBones.LeftRingDistal, "left_ring3.001"),
            (HumanBodyBones.LeftLittleProximal, "left_pinky2"),
            (HumanBodyBones.LeftLittleIntermediate, "left_pinky3"),
            (HumanBodyBones.LeftLittleDistal, "left_pinky3.001"),
            
            // Right fingers
            (HumanBodyBones.RightThumbProximal, "right_thumb2"),
            (HumanBodyBones.RightThumbIntermediate, "right_thumb3"),
            (HumanBodyBones.RightThumbDistal, "right_thumb3.001"),
            (HumanBodyBones.RightIndexProximal, "right_index2"),
            (HumanBodyBones.RightIndexIntermediate, "right_index3"),
            (HumanBodyBones.RightIndexDistal, "right_index3.001"),
            (HumanBodyBones.RightMiddleProximal, "right_middle2"),
            (HumanBodyBones.RightMiddleIntermediate, "right_middle3"),
            (HumanBodyBones.RightMiddleDistal, "right_middle3.001"),
            (HumanBodyBones.RightRingProximal, "right_ring2"),
            (HumanBodyBones.RightRingIntermediate, "right_ring3"),
            (HumanBodyBones.RightRingDistal, "right_ring3.001"),
            (HumanBodyBones.RightLittleProximal, "right_pinky2"),
            (HumanBodyBones.RightLittleIntermediate, "right_pinky3"),
            (HumanBodyBones.RightLittleDistal, "right_pinky3.001"),
        }, false);

        /// <summary>
        /// Visible 52-pair preset using camel-case names with a one-letter "l" or "r" prefix, e.g.
        /// "lShldrBend" for LeftUpperArm and "lMid1" for LeftMiddleProximal. It has no eyes. Hips
        /// is "hip", which the next preset also uses, so "hip" appears twice in the root list.
        /// </summary>
        private static readonly BonePreset DazStudioMapping = new("Daz Studio", new[]
        {
            (HumanBodyBones.Head, "head"),
            (HumanBodyBones.Neck, "neckLower"),
            (HumanBodyBones.Chest, "chestLower"),
            (HumanBodyBones.UpperChest, "chestUpper"),
            (HumanBodyBones.Spine, "abdomenLower"),
            (HumanBodyBones.Hips, "hip"),

            (HumanBodyBones.LeftShoulder, "lCollar"),
            (HumanBodyBones.LeftUpperArm, "lShldrBend"),
            (HumanBodyBones.LeftLowerArm, "lForearmBend"),
            (HumanBodyBones.LeftHand, "lHand"),
                                          
            (HumanBodyBones.RightShoulder, "rCollar"),
            (HumanBodyBones.RightUpperArm, "rShldrBend"),
            (HumanBodyBones.RightLowerArm, "rForearmBend"),
            (HumanBodyBones.RightHand, "rHand"),
            
            (HumanBodyBones.LeftUpperLeg, "lThighBend"),
            (HumanBodyBones.LeftLowerLeg, "lShin"),
            (HumanBodyBones.LeftFoot, "lFoot"),
            (HumanBodyBones.LeftToes, "lToe"),
                                        
            (HumanBodyBones.RightUpperLeg, "rThighBend"),
            (HumanBodyBones.RightLowerLeg, "rShin"),
            (HumanBodyBones.RightFoot, "rFoot"),
            (HumanBodyBones.RightToes, "rToe"),
            
            // Left Hand
            (HumanBodyBones.LeftThumbProximal, "lThumb1"),
            (HumanBodyBones.LeftThumbIntermediate, "lThumb2"),
            (HumanBodyBones.LeftThumbDistal, "lThumb3"),
            (HumanBodyBones.LeftIndexProximal, "lIndex1"),
            (HumanBodyBones.LeftIndexIntermediate, "lIndex2"),
            (HumanBodyBones.LeftIndexDistal, "lIndex3"),
            (HumanBodyBones.LeftMiddleProximal, "lMid1"),
            (HumanBodyBones.LeftMiddleIntermediate, "lMid2"),
            (HumanBodyBones.LeftMiddleDistal, "lMid3"),
            (HumanBodyBones.LeftRingProximal, "lRing1"),
            (HumanBodyBones.LeftRingIntermediate, "lRing2"),
            (HumanBodyBones.LeftRingDistal, "lRing3"),
            (HumanBodyBones.LeftLittleProximal, "lPinky1"),
            (HumanBodyBones.LeftLittleIntermediate, "lPinky2"),
            (HumanBodyBones.LeftLittleDistal, "lPinky3"),

            // Right Hand
            (HumanBodyBones.RightThumbProximal, "rThumb1"),
            (HumanBodyBones.RightThumbIntermediate, "rThumb2"),
            (HumanBodyBones.RightThumbDistal, "rThumb3"),
            (HumanBodyBones.RightIndexProximal, "rIndex1"),
            (HumanBodyBones.RightIndexIntermediate, "rIndex2"),
            (HumanBodyBones.RightIndexDistal, "rIndex3"),
            (HumanBodyBones.RightMiddleProximal, "rMid1"),
            (HumanBodyBones.RightMiddleIntermediate, "rMid2"),
            (HumanBodyBones.RightMiddleDistal, "rMid3"),
            (HumanBodyBones.RightRingProximal, "rRing1"),
            (HumanBodyBones.RightRingIntermediate, "rRing2"),
            (HumanBodyBones.RightRingDistal, "rRing3"),
            (HumanBodyBones.RightLittleProximal, "rPinky1"),
            (HumanBodyBones.RightLittleIntermediate, "rPinky2"),
            (HumanBodyBones.RightLittleDistal, "rPinky3"),
        });

        /// <summary>
        /// Visible 54-pair preset with lower-case names and "l_" or "r_" prefixes, including both
        /// eyes. Spine, Chest and UpperChest are "spine1" to "spine3" in that order, and the root
        /// is "hip", as in the previous preset.
        /// </summary>
        private static readonly BonePreset DazUnityBridgeMapping = new("Daz Unity Bridge", new[]
        {
            // Core bone mappings
            (HumanBodyBones.Hips, "hip"),
            (HumanBodyBones.Spine, "spine1"),
            (HumanBodyBones.Chest, "spine2"),
            (HumanBodyBones.UpperChest, "spine3"),
            (HumanBodyBones.Head, "head"),
            (HumanBodyBones.Neck, "neck1"),
            (HumanBodyBones.LeftEye, "l_eye"),
            (HumanBodyBones.RightEye, "r_eye"),
            
            // Left arm
            (HumanBodyBones.LeftShoulder, "l_shoulder"),
            (HumanBodyBones.LeftUpperArm, "l_upperarm"),
            (HumanBodyBones.LeftLowerArm, "l_forearm"),
            (HumanBodyBones.LeftHand, "l_hand"),
            
            // Right arm
            (HumanBodyBones.RightShoulder, "r_shoulder"),
            (HumanBodyBones.RightUpperArm, "r_upperarm"),
            (HumanBodyBones.RightLowerArm, "r_forearm"),
            (HumanBodyBones.RightHand, "r_hand"),
            
            // Left Leg
            (HumanBodyBones.LeftUpperLeg, "l_thigh"),
            (HumanBodyBones.LeftLowerLeg, "l_shin"),
            (HumanBodyBones.LeftFoot, "l_foot"),
            (HumanBodyBones.LeftToes, "l_toes"),
            
            // Right Leg
            (HumanBodyBones.RightUpperLeg, "r_thigh"),
            (HumanBodyBones.RightLowerLeg, "r_shin"),
            (HumanBodyBones.RightFoot, "r_foot"),
            (HumanBodyBones.RightToes, "r_toes"),

            // Left Fingers
            (HumanBodyBones.LeftThumbProximal, "l_thumb1"),
            (HumanBodyBones.LeftThumbIntermediate, "l_thumb2"),
            (HumanBodyBones.LeftThumbDistal, "l_thumb3"),
            (HumanBodyBones.LeftIndexProximal, "l_index1"),
            (HumanBodyBones.LeftIndexIntermediate, "l_index2"),
            (HumanBodyBones.LeftIndexDistal, "l_index3"),
            (HumanBodyBones.LeftMiddleProximal, "l_mid1"),
            (HumanBodyBones.LeftMiddleIntermediate, "l_mid2"),
            (HumanBodyBones.LeftMiddleDistal, "l_mid3"),
            (HumanBodyBones.LeftRingProximal, "l_ring1"),
            (HumanBodyBones.LeftRingIntermediate, "l_ring2"),
            (HumanBodyBones.LeftRingDistal, "l_ring3"),
            (HumanBodyBones.LeftLittleProximal, "l_pinky1"),
            (HumanBodyBones.LeftLittleIntermediate, "l_pinky2"),
            (HumanBodyBones.LeftLittleDistal, "l_pinky3"),
            
            // Right Fingers
            (HumanBodyBones.RightThumbProximal, "r_thumb1"),
            (HumanBodyBones.RightThumbIntermediate, "r_thumb2"),
            (HumanBodyBones.RightThumbDistal, "r_thumb3"),
            (HumanBodyBones.RightIndexProximal, "r_index1"),
            (HumanBodyBones.RightIndexIntermediate, "r_index2"),
            (HumanBodyBones.RightIndexDistal, "r_index3"),
            (HumanBodyBones.RightMiddleProximal, "r_mid1"),
            (HumanBodyBones.RightMiddleIntermediate, "r_mid2"),
            (HumanBodyBones.RightMiddleDistal, "r_mid3"),
            (HumanBodyBones.RightRingProximal, "r_ring1"),
            (HumanBodyBones.RightRingIntermediate, "r_ring2"),
            (HumanBodyBones.RightRingDistal, "r_ring3"),
            (HumanBodyBones.RightLittleProximal, "r_pinky1"),
            (HumanBodyBones.RightLittleIntermediate, "r_pinky2"),
            (HumanBodyBones.RightLittleDistal, "r_pinky3"),
        });

        /// <summary>
        /// Minimal visible preset with 15 pairs: Head, Spine, Hips and three bones per limb, with
        /// no neck, chest, shoulders, toes, eyes or fingers. Hips is "LowerTorso" and Spine is
        /// "UpperTorso". A later preset repeats both its Name string and every pair.
        /// </summary>
        private static readonly BonePreset RobloxMapping = new("Roblox", new[]
        {
            (HumanBodyBones.Head, "Head"),
            (HumanBodyBones.Spine, "UpperTorso"),
            (HumanBodyBones.Hips, "LowerTorso"),

            (HumanBodyBones.LeftUpperArm, "LeftUpperArm"),
            (HumanBodyBones.LeftLowerArm, "LeftLowerArm"),
            (HumanBodyBones.LeftHand, "LeftHand"),
                       
            (HumanBodyBones.RightUpperArm, "RightUpperArm"),
            (HumanBodyBones.RightLowerArm, "RightLowerArm"),
            (HumanBodyBones.RightHand, "RightHand"),
                             
            (HumanBodyBones.LeftUpperLeg, "LeftUpperLeg"),
            (HumanBodyBones.LeftLowerLeg, "LeftLowerLeg"),
            (HumanBodyBones.LeftFoot, "LeftFoot"),
                            
            (HumanBodyBones.RightUpperLeg, "RightUpperLeg"),
            (HumanBodyBones.RightLowerLeg, "RightLowerLeg"),
            (HumanBodyBones.RightFoot, "RightFoot"),
        });

        /// <summary>
        /// Hidden 52-pair preset with root "Pelvis", the same Hips name the last preset in this
        /// region uses. UpperChest is "Ribcage" and the arm segments use numbered names such as
        /// "ArmL1" and "ArmL21". Its right-hand finger names are the same strings as the right-hand
        /// names in the first of the two biped presets below.
        /// </summary>
        private static readonly BonePreset BlueHarborStudioMapping = new("Blue Harbor Studio", new[]
        {
            // Spine
            (HumanBodyBones.Head, "Head"),
            (HumanBodyBones.Neck, "Neck"),
            (HumanBodyBones.Chest, "Spine3"),
            (HumanBodyBones.UpperChest, "Ribcage"),
            (HumanBodyBones.Spine, "Spine2"),
            (HumanBodyBones.Hips, "Pelvis"),

            // Arms
            (HumanBodyBones.LeftShoulder, "ArmLShoulder"),
            (HumanBodyBones.LeftUpperArm, "ArmL1"),
            (HumanBodyBones.LeftLowerArm, "ArmL21"),
            (HumanBodyBones.LeftHand, "ArmLHand"),
            
            (HumanBodyBones.RightShoulder, "ArmRShoulder"),
            (HumanBodyBones.RightUpperArm, "ArmR1"),
            (HumanBodyBones.RightLowerArm, "ArmR21"),
            (HumanBodyBones.RightHand, "ArmRHand"),
            
            // Legs
            (HumanBodyBones.LeftUpperLeg, "LegL1"),
            (HumanBodyBones.LeftLowerLeg, "LegL2"),
            (HumanBodyBones.LeftFoot, "LegLHeel"),
            (HumanBodyBones.LeftToes, "LegLToe"),
            
            (HumanBodyBones.RightUpperLeg, "LegR1"),
            (HumanBodyBones.RightLowerLeg, "LegR2"),
            (HumanBodyBones.RightFoot, "LegRHeel"),
            (HumanBodyBones.RightToes, "LegRToe"),

            // Hands
            (HumanBodyBones.LeftThumbProximal, "ArmRDigit01"),
            (HumanBodyBones.LeftThumbIntermediate, "ArmRDigit02"),
            (HumanBodyBones.LeftThumbDistal, "ArmRDigit03"),
            (HumanBodyBones.LeftIndexProximal, "ArmRDigit05"),
            (HumanBodyBones.LeftIndexIntermediate, "ArmRDigit06"),
            (HumanBodyBones.LeftIndexDistal, "ArmRDigit07"),
            (HumanBodyBones.LeftMiddleProximal, "ArmRDigit08"),
            (HumanBodyBones.LeftMiddleIntermediate, "ArmRDigit09"),
            (HumanBodyBones.LeftMiddleDistal, "ArmRDigit010"),
            (HumanBodyBones.LeftRingProximal, "ArmRDigit013"),
            (HumanBodyBones.LeftRingIntermediate, "ArmRDigit014"),
            (HumanBodyBones.LeftRingDistal, "ArmRDigit015"),
            (HumanBodyBones.LeftLittleProximal, "ArmRDigit017"),
            (HumanBodyBones.LeftLittleIntermediate, "ArmRDigit018"),
            (HumanBodyBones.LeftLittleDistal, "ArmRDigit019"),

            (HumanBodyBones.RightThumbProximal, "R Finger0"),
            (HumanBodyBones.RightThumbIntermediate, "R Finger01"),
            (HumanBodyBones.RightThumbDistal, "R Finger02"),
            (HumanBodyBones.RightIndexProximal, "R Finger1"),
            (HumanBodyBones.RightIndexIntermediate, "R Finger11"),
            (HumanBodyBones.RightIndexDistal, "R Finger12"),
            (HumanBodyBones.RightMiddleProximal, "R Finger2"),
            (HumanBodyBones.RightMiddleIntermediate, "R Finger21"),
            (HumanBodyBones.RightMiddleDistal, "R Finger22"),
            (HumanBodyBones.RightRingProximal, "R Finger3"),
            (HumanBodyBones.RightRingIntermediate, "R Finger31"),
            (HumanBodyBones.RightRingDistal, "R Finger32"),
            (HumanBodyBones.RightLittleProximal, "R Finger4"),
            (HumanBodyBones.RightLittleIntermediate, "R Finger41"),
            (HumanBodyBones.RightLittleDistal, "R Finger42"),
        }, false);

        /// <summary>
        /// Hidden 54-pair preset in which every body bone is "J_Bip_" followed by C, L or R and the
        /// bone word, while the two eyes use "J_Adj_" names. Its root "J_Bip_C_Hips" is not used by
        /// any other built-in preset.
        /// </summary>
        private static readonly BonePreset NorthfieldArtsAcademyMapping = new("Northfield Arts Academy", new[]
        {
            //Spine
            (HumanBodyBones.Head, "J_Bip_C_Head"),
            (HumanBodyBones.Neck, "J_Bip_C_Neck"),
            (HumanBodyBones.Chest, "J_Bip_C_Chest"),
            (HumanBodyBones.UpperChest, "J_Bip_C_UpperChest"),
            (HumanBodyBones.Spine, "J_Bip_C_Spine"),
            (HumanBodyBones.Hips, "J_Bip_C_Hips"),

            // Eyes
            (HumanBodyBones.LeftEye, "J_Adj_L_FaceEye"),
            (HumanBodyBones.RightEye, "J_Adj_R_FaceEye"),
            
            // Arms
            (HumanBodyBones.LeftShoulder, "J_Bip_L_Shoulder"),
            (HumanBodyBones.LeftUpperArm, "J_Bip_L_UpperArm"),
            (HumanBodyBones.LeftLowerArm, "J_Bip_L_LowerArm"),
            (HumanBodyBones.LeftHand, "J_Bip_L_Hand"),

            (HumanBodyBones.RightShoulder, "J_Bip_R_Shoulder"),
            (HumanBodyBones.RightUpperArm, "J_Bip_R_UpperArm"),
            (HumanBodyBones.RightLowerArm, "J_Bip_R_LowerArm"),
            (HumanBodyBones.RightHand, "J_Bip_R_Hand"),
            
            //Legs
            (HumanBodyBones.LeftUpperLeg, "J_Bip_L_UpperLeg"),
            (HumanBodyBones.LeftLowerLeg, "J_Bip_L_LowerLeg"),
            (HumanBodyBones.LeftFoot, "J_Bip_L_Foot"),
            (HumanBodyBones.LeftToes, "J_Bip_L_ToeBase"),

            (HumanBodyBones.RightUpperLeg, "J_Bip_R_UpperLeg"),
            (HumanBodyBones.RightLowerLeg, "J_Bip_R_LowerLeg"),
            (HumanBodyBones.RightFoot, "J_Bip_R_Foot"),
            (HumanBodyBones.RightToes, "J_Bip_R_ToeBase"),

            // Hands
            (HumanBodyBones.LeftThumbProximal, "J_Bip_L_Thumb1"),
            (HumanBodyBones.LeftThumbIntermediate, "J_Bip_L_Thumb2"),
            (HumanBodyBones.LeftThumbDistal, "J_Bip_L_Thumb3"),
            (HumanBodyBones.LeftIndexProximal, "J_Bip_L_Index1"),
            (HumanBodyBones.LeftIndexIntermediate, "J_Bip_L_Index2"),
            (HumanBodyBones.LeftIndexDistal, "J_Bip_L_Index3"),
            (HumanBodyBones.LeftMiddleProximal, "J_Bip_L_Middle1"),
            (HumanBodyBones.LeftMiddleIntermediate, "J_Bip_L_Middle2"),
            (HumanBodyBones.LeftMiddleDistal, "J_Bip_L_Middle3"),
            (HumanBodyBones.LeftRingProximal, "J_Bip_L_Ring1"),
            (HumanBodyBones.LeftRingIntermediate, "J_Bip_L_Ring2"),
            (HumanBodyBones.LeftRingDistal, "J_Bip_L_Ring3"),
            (HumanBodyBones.LeftLittleProximal, "J_Bip_L_Little1"),
            (HumanBodyBones.LeftLittleIntermediate, "J_Bip_L_Little2"),
            (HumanBodyBones.LeftLittleDistal, "J_Bip_L_Little3"),

            (HumanBodyBones.RightThumbProximal, "J_Bip_R_Thumb1"),
            (HumanBodyBones.RightThumbIntermediate, "J_Bip_R_Thumb2"),
            (HumanBodyBones.RightThumbDistal, "J_Bip_R_Thumb3"),
            (HumanBodyBones.RightIndexProximal, "J_Bip_R_Index1"),
            (HumanBodyBones.RightIndexIntermediate, "J_Bip_R_Index2"),
            (HumanBodyBones.RightIndexDistal, "J_Bip_R_Index3"),
            (HumanBodyBones.RightMiddleProximal, "J_Bip_R_Middle1"),
            (HumanBodyBones.RightMiddleIntermediate, "J_Bip_R_Middle2"),
            (HumanBodyBones.RightMiddleDistal, "J_Bip_R_Middle3"),
            (HumanBodyBones.RightRingProximal, "J_Bip_R_Ring1"),
            (HumanBodyBones.RightRingIntermediate, "J_Bip_R_Ring2"),
            (HumanBodyBones.RightRingDistal, "J_Bip_R_Ring3"),
            (HumanBodyBones.RightLittleProximal, "J_Bip_R_Little1"),
            (HumanBodyBones.RightLittleIntermediate, "J_Bip_R_Little2"),
            (HumanBodyBones.RightLittleDistal, "J_Bip_R_Little3"),
        }, false);

        /// <summary>
        /// Visible 54-pair preset, registered at index 0, with eyes named "L_Eye" and "R_Eye". Legs
        /// use "LeftUpLeg" and "LeftLeg" and arms use "LeftArm" and "LeftForeArm", so the bone
        /// called "LeftLeg" here is the lower leg, not the whole leg. The preset that follows
        /// repeats every pair, and the one after that differs only in the eye names.
        /// </summary>
        private static readonly BonePreset MixamoMapping = new("Mixamo", new[]
        {
            // Spine
            (HumanBodyBones.Head, "Head"),
            (HumanBodyBones.Neck, "Neck"),
            (HumanBodyBones.Chest, "Spine1"),
            (HumanBodyBones.UpperChest, "Spine2"),
            (HumanBodyBones.Spine, "Spine"),
            (HumanBodyBones.Hips, "Hips"),
            
            // Eyes
            (HumanBodyBones.LeftEye, "L_Eye"),
            (HumanBodyBones.RightEye, "R_Eye"),
            
            // Arms
            (HumanBodyBones.LeftShoulder, "LeftShoulder"),
            (HumanBodyBones.LeftUpperArm, "LeftArm"),
            (HumanBodyBones.LeftLowerArm, "LeftForeArm"),
            (HumanBodyBones.LeftHand, "LeftHand"),

            (HumanBodyBones.RightShoulder, "RightShoulder"),
            (HumanBodyBones.RightUpperArm, "RightArm"),
            (HumanBodyBones.RightLowerArm, "RightForeArm"),
            (HumanBodyBones.RightHand, "RightHand"),
            
            // Legs
            (HumanBodyBones.LeftUpperLeg, "LeftUpLeg"),
            (HumanBodyBones.LeftLowerLeg, "LeftLeg"),
            (HumanBodyBones.LeftFoot, "LeftFoot"),
            (HumanBodyBones.LeftToes, "LeftToeBase"),

            (HumanBodyBones.RightUpperLeg, "RightUpLeg"),
            (HumanBodyBones.RightLowerLeg, "RightLeg"),
            (HumanBodyBones.RightFoot, "RightFoot"),
            (HumanBodyBones.RightToes, "RightToeBase"),

            // Hands
            (HumanBodyBones.LeftThumbProximal, "LeftHandThumb1"),
            (HumanBodyBones.LeftThumbIntermediate, "LeftHandThumb2"),
            (HumanBodyBones.LeftThumbDistal, "LeftHandThumb3"),
            (HumanBodyBones.LeftIndexProximal, "LeftHandIndex1"),
            (HumanBodyBones.LeftIndexIntermediate, "LeftHandIndex2"),
            (HumanBodyBones.LeftIndexDistal, "LeftHandIndex3"),
            (HumanBodyBones.LeftMiddleProximal, "LeftHandMiddle1"),
            (HumanBodyBones.LeftMiddleIntermediate, "LeftHandMiddle2"),
            (HumanBodyBones.LeftMiddleDistal, "LeftHandMiddle3"),
            (HumanBodyBones.LeftRingProximal, "LeftHandRing1"),
            (HumanBodyBones.LeftRingIntermediate, "LeftHandRing2"),
            (HumanBodyBones.LeftRingDistal, "LeftHandRing3"),
            (HumanBodyBones.LeftLittleProximal, "LeftHandPinky1"),
            (HumanBodyBones.LeftLittleIntermediate, "LeftHandPinky2"),
            (HumanBodyBones.LeftLittleDistal, "LeftHandPinky3"),

            (HumanBodyBones.RightThumbProximal, "RightHandThumb1"),
            (HumanBodyBones.RightThumbIntermediate, "RightHandThumb2"),
            (HumanBodyBones.RightThumbDistal, "RightHandThumb3"),
            (HumanBodyBones.RightIndexProximal, "RightHandIndex1"),
            (HumanBodyBones.RightIndexIntermediate, "RightHandIndex2"),
            (HumanBodyBones.RightIndexDistal, "RightHandIndex3"),
            (HumanBodyBones.RightMiddleProximal, "RightHandMiddle1"),
            (HumanBodyBones.RightMiddleIntermediate, "RightHandMiddle2"),
            (HumanBodyBones.RightMiddleDistal, "RightHandMiddle3"),
            (HumanBodyBones.RightRingProximal, "RightHandRing1"),
            (HumanBodyBones.RightRingIntermediate, "RightHandRing2"),
            (HumanBodyBones.RightRingDistal, "RightHandRing3"),
            (HumanBodyBones.RightLittleProximal, "RightHandPinky1"),
            (HumanBodyBones.RightLittleIntermediate, "RightHandPinky2"),
            (HumanBodyBones.RightLittleDistal, "RightHandPinky3"),
        });

        /// <summary>
        /// Pair-for-pair copy of the previous preset's 54 mappings under another name. It is
        /// registered last among the built-ins, at index 23. Each preset has its own array, so
        /// editing one list leaves the other unchanged.
        /// </summary>
        private static readonly BonePreset VelberiaMapping = new("Velberia", new[]
        {
            // Spine
            (HumanBodyBones.Head, "Head"),
            (HumanBodyBones.Neck, "Neck"),
            (HumanBodyBones.Chest, "Spine1"),
            (HumanBodyBones.UpperChest, "Spine2"),
            (HumanBodyBones.Spine, "Spine"),
            (HumanBodyBones.Hips, "Hips"),
            
            // Eyes
            (HumanBodyBones.LeftEye, "L_Eye"),
            (HumanBodyBones.RightEye, "R_Eye"),
            
            // Arms
            (HumanBodyBones.LeftShoulder, "LeftShoulder"),
            (HumanBodyBones.LeftUpperArm, "LeftArm"),
            (HumanBodyBones.LeftLowerArm, "LeftForeArm"),
            (HumanBodyBones.LeftHand, "LeftHand"),

            (HumanBodyBones.RightShoulder, "RightShoulder"),
            (HumanBodyBones.RightUpperArm, "RightArm"),
            (HumanBodyBones.RightLowerArm, "RightForeArm"),
            (HumanBodyBones.RightHand, "RightHand"),
            
            // Legs
            (HumanBodyBones.LeftUpperLeg, "LeftUpLeg"),
            (HumanBodyBones.LeftLowerLeg, "LeftLeg"),
            (HumanBodyBones.LeftFoot, "LeftFoot"),
            (HumanBodyBones.LeftToes, "LeftToeBase"),

            (HumanBodyBones.RightUpperLeg, "RightUpLeg"),
            (HumanBodyBones.RightLowerLeg, "RightLeg"),
            (HumanBodyBones.RightFoot, "RightFoot"),
            (HumanBodyBones.RightToes, "RightToeBase"),

            // Hands
            (HumanBodyBones.LeftThumbProximal, "LeftHandThumb1"),
            (HumanBodyBones.LeftThumbIntermediate, "LeftHandThumb2"),
            (HumanBodyBones.LeftThumbDistal, "LeftHandThumb3"),
            (HumanBodyBones.LeftIndexProximal, "LeftHandIndex1"),
            (HumanBodyBones.LeftIndexIntermediate, "LeftHandIndex2"),
            (HumanBodyBones.LeftIndexDistal, "LeftHandIndex3"),
            (HumanBodyBones.LeftMiddleProximal, "LeftHandMiddle1"),
            (HumanBodyBones.LeftMiddleIntermediate, "LeftHandMiddle2"),
            (HumanBodyBones.LeftMiddleDistal, "LeftHandMiddle3"),
            (HumanBodyBones.LeftRingProximal, "LeftHandRing1"),
            (HumanBodyBones.LeftRingIntermediate, "LeftHandRing2"),
            (HumanBodyBones.LeftRingDistal, "LeftHandRing3"),
            (HumanBodyBones.LeftLittleProximal, "LeftHandPinky1"),
            (HumanBodyBones.LeftLittleIntermediate, "LeftHandPinky2"),
            (HumanBodyBones.LeftLittleDistal, "LeftHandPinky3"),

            (HumanBodyBones.RightThumbProximal, "RightHandThumb1"),
            (HumanBodyBones.RightThumbIntermediate, "RightHandThumb2"),
            (HumanBodyBones.RightThumbDistal, "RightHandThumb3"),
            (HumanBodyBones.RightIndexProximal, "RightHandIndex1"),
            (HumanBodyBones.RightIndexIntermediate, "RightHandIndex2"),
            (HumanBodyBones.RightIndexDistal, "RightHandIndex3"),
            (HumanBodyBones.RightMiddleProximal, "RightHandMiddle1"),
            (HumanBodyBones.RightMiddleIntermediate, "RightHandMiddle2"),
            (HumanBodyBones.RightMiddleDistal, "RightHandMiddle3"),
            (HumanBodyBones.RightRingProximal, "RightHandRing1"),
            (HumanBodyBones.RightRingIntermediate, "RightHandRing2"),
            (HumanBodyBones.RightRingDistal, "RightHandRing3"),
            (HumanBodyBones.RightLittleProximal, "RightHandPinky1"),
            (HumanBodyBones.RightLittleIntermediate, "RightHandPinky2"),
            (HumanBodyBones.RightLittleDistal, "RightHandPinky3"),
        });

        /// <summary>
        /// Same 54 human bones and bone names as the index-0 preset, except that the eyes are
        /// "LeftEye" and "RightEye". It is registered at index 1, and its root is "Hips".
        /// </summary>
        private static readonly BonePreset ReadyPlayerMeMapping = new("Ready Player Me", new[]
        {
            // Spine
            (HumanBodyBones.Head, "Head"),
            (HumanBodyBones.Neck, "Neck"),
            (HumanBodyBones.Chest, "Spine1"),
            (HumanBodyBones.UpperChest, "Spine2"),
            (HumanBodyBones.Spine, "Spine"),
            (HumanBodyBones.Hips, "Hips"),
            
            // Eyes
            (HumanBodyBones.LeftEye, "LeftEye"),
            (HumanBodyBones.RightEye, "RightEye"),
            
            // Arms
            (HumanBodyBones.LeftShoulder, "LeftShoulder"),
            (HumanBodyBones.LeftUpperArm, "LeftArm"),
            (HumanBodyBones.LeftLowerArm, "LeftForeArm"),
            (HumanBodyBones.LeftHand, "LeftHand"),

            (HumanBodyBones.RightShoulder, "RightShoulder"),
            (HumanBodyBones.RightUpperArm, "RightArm"),
            (HumanBodyBones.RightLowerArm, "RightForeArm"),
            (HumanBodyBones.RightHand, "RightHand"),
            
            // Legs
            (HumanBodyBones.LeftUpperLeg, "LeftUpLeg"),
            (HumanBodyBones.LeftLowerLeg, "LeftLeg"),
            (HumanBodyBones.LeftFoot, "LeftFoot"),
            (HumanBodyBones.LeftToes, "LeftToeBase"),

            (HumanBodyBones.RightUpperLeg, "RightUpLeg"),
            (HumanBodyBones.RightLowerLeg, "RightLeg"),
            (HumanBodyBones.RightFoot, "RightFoot"),
            (HumanBodyBones.RightToes, "RightToeBase"),

            // Hands
            (HumanBodyBones.LeftThumbProximal, "LeftHandThumb1"),
            (HumanBodyBones.LeftThumbIntermediate, "LeftHandThumb2"),
            (HumanBodyBones.LeftThumbDistal, "LeftHandThumb3"),
            (HumanBodyBones.LeftIndexProximal, "LeftHandIndex1"),
            (HumanBodyBones.LeftIndexIntermediate, "LeftHandIndex2"),
            (HumanBodyBones.LeftIndexDistal, "LeftHandIndex3"),
            (HumanBodyBones.LeftMiddleProximal, "LeftHandMiddle1"),
            (HumanBodyBones.LeftMiddleIntermediate, "LeftHandMiddle2"),
            (HumanBodyBones.LeftMiddleDistal, "LeftHandMiddle3"),
            (HumanBodyBones.LeftRingProximal, "LeftHandRing1"),
            (HumanBodyBones.LeftRingIntermediate, "LeftHandRing2"),
            (HumanBodyBones.LeftRingDistal, "LeftHandRing3"),
            (HumanBodyBones.LeftLittleProximal, "LeftHandPinky1"),
            (HumanBodyBones.LeftLittleIntermediate, "LeftHandPinky2"),
            (HumanBodyBones.LeftLittleDistal, "LeftHandPinky3"),

            (HumanBodyBones.RightThumbProximal, "RightHandThumb1"),
            (HumanBodyBones.RightThumbIntermediate, "RightHandThumb2"),
            (HumanBodyBones.RightThumbDistal, "RightHandThumb3"),
            (HumanBodyBones.RightIndexProximal, "RightHandIndex1"),
            (HumanBodyBones.RightIndexIntermediate, "RightHandIndex2"),
            (HumanBodyBones.RightIndexDistal, "RightHandIndex3"),
            (HumanBodyBones.RightMiddleProximal, "RightHandMiddle1"),
            (HumanBodyBones.RightMiddleIntermediate, "RightHandMiddle2"),
            (HumanBodyBones.RightMiddleDistal, "RightHandMiddle3"),
            (HumanBodyBones.RightRingProximal, "RightHandRing1"),
            (HumanBodyBones.RightRingIntermediate, "RightHandRing2"),
            (HumanBodyBones.RightRingDistal, "RightHandRing3"),
            (HumanBodyBones.RightLittleProximal, "RightHandPinky1"),
            (HumanBodyBones.RightLittleIntermediate, "RightHandPinky2"),
            (HumanBodyBones.RightLittleDistal, "RightHandPinky3"),
        });

        /// <summary>
        /// Has the same Name string and the same 15 pairs as the earlier minimal preset. Registered
        /// at index 22, it adds a second entry that looks identical to that one and a second
        /// "LowerTorso" to the root list.
        /// </summary>
        private static readonly BonePreset RobloxMapping2018 = new("Roblox", new[]
        {
            (HumanBodyBones.Head, "Head"),
            (HumanBodyBones.Spine, "UpperTorso"),
            (HumanBodyBones.Hips, "LowerTorso"),

            (HumanBodyBones.LeftUpperArm, "LeftUpperArm"),
            (HumanBodyBones.LeftLowerArm, "LeftLowerArm"),
            (HumanBodyBones.LeftHand, "LeftHand"),

            (HumanBodyBones.RightUpperArm, "RightUpperArm"),
            (HumanBodyBones.RightLowerArm, "RightLowerArm"),
            (HumanBodyBones.RightHand, "RightHand"),

            (HumanBodyBones.LeftUpperLeg, "LeftUpperLeg"),
            (HumanBodyBones.LeftLowerLeg, "LeftLowerLeg"),
            (HumanBodyBones.LeftFoot, "LeftFoot"),
                            
            (HumanBodyBones.RightUpperLeg, "RightUpperLeg"),
            (HumanBodyBones.RightLowerLeg, "RightLowerLeg"),
            (HumanBodyBones.RightFoot, "RightFoot"),
        });

        /// <summary>
        /// Hidden 19-pair preset whose names all end in "_jnt". It has no neck, chest, eyes or
        /// fingers. The clavicle name goes to the shoulder bone and the shoulder name to the upper
        /// arm, e.g. (LeftUpperArm, "L_Shoulder_jnt"). Head is listed last; RootBoneName searches
        /// by human bone, so that order does not affect it.
        /// </summary>
        private static readonly BonePreset NorlafenMapping = new("Norlafen", new[]
        {
            // Core
            (HumanBodyBones.Hips, "Root_jnt"),
            (HumanBodyBones.Spine, "LowerSpine_jnt"),
            (HumanBodyBones.LeftShoulder, "L_Clavicle_jnt"),
            (HumanBodyBones.LeftUpperArm, "L_Shoulder_jnt"),
            (HumanBodyBones.LeftLowerArm, "L_Elbow_jnt"),
            (HumanBodyBones.LeftHand, "L_Hand_jnt"),
            (HumanBodyBones.RightShoulder, "R_Clavicle_jnt"),
            (HumanBodyBones.RightUpperArm, "R_Shoulder_jnt"),
            (HumanBodyBones.RightLowerArm, "R_Elbow_jnt"),
            (HumanBodyBones.RightHand, "R_Hand_jnt"),
            (HumanBodyBones.LeftUpperLeg, "L_Leg_jnt"), 
            (HumanBodyBones.LeftLowerLeg, "L_Knee_jnt"),
            (HumanBodyBones.LeftFoot, "L_Foot_jnt"), 
            (HumanBodyBones.LeftToes, "L_Toes_jnt"),
            (HumanBodyBones.RightUpperLeg, "R_Leg_jnt"),
            (HumanBodyBones.RightLowerLeg, "R_Knee_jnt"),
            (HumanBodyBones.RightFoot, "R_Foot_jnt"),
            (HumanBodyBones.RightToes, "R_Toes_jnt"),
            (HumanBodyBones.Head, "Head_jnt"),
        }, false);

        /// <summary>
        /// Visible 52-pair preset with root "Bip01", in which every sided name starts with "L " or
        /// "R " followed by a space. UpperChest maps to "Spine1" and Chest to "Spine3". Finger
        /// names are numbered per digit, e.g. the left thumb is "L Finger0", "L Finger01", "L
        /// Finger02".
        /// </summary>
        private static readonly BonePreset Max3DsProMapping = new("3ds Max Biped", new[]
        {
            // Core
            (HumanBodyBones.Head, "Head"),
            (HumanBodyBones.Neck, "Neck"),
            (HumanBodyBones.Chest, "Spine3"),
            (HumanBodyBones.UpperChest, "Spine1"),
            (HumanBodyBones.Spine, "Spine"),
            (HumanBodyBones.Hips, "Bip01"),

            // Left arm
            (HumanBodyBones.LeftShoulder, "L Clavicle"),
            (HumanBodyBones.LeftUpperArm, "L UpperArm"),
            (HumanBodyBones.LeftLowerArm, "L Forearm"),
            (HumanBodyBones.LeftHand, "L Hand"),

            // Right arm
            (HumanBodyBones.RightShoulder, "R Clavicle"),
            (HumanBodyBones.RightUpperArm, "R UpperArm"),
            (HumanBodyBones.RightLowerArm, "R Forearm"),
            (HumanBodyBones.RightHand, "R Hand"),

            // Left leg
            (HumanBodyBones.LeftUpperLeg, "L Thigh"),
            (HumanBodyBones.LeftLowerLeg, "L Calf"),
            (HumanBodyBones.LeftFoot, "L Foot"),
            (HumanBodyBones.LeftToes, "L Toe0"),

            // Right leg
            (HumanBodyBones.RightUpperLeg, "R Thigh"),
            (HumanBodyBones.RightLowerLeg, "R Calf"),
            (HumanBodyBones.RightFoot, "R Foot"),
            (HumanBodyBones.RightToes, "R Toe0"),
            
            // Left fingers
            (HumanBodyBones.LeftThumbProximal, "L Finger0"),
            (HumanBodyBones.LeftThumbIntermediate, "L Finger01"),
            (HumanBodyBones.LeftThumbDistal, "L Finger02"),
            (HumanBodyBones.LeftIndexProximal, "L Finger1"),
            (HumanBodyBones.LeftIndexIntermediate, "L Finger11"),
            (HumanBodyBones.LeftIndexDistal, "L Finger12"),
            (HumanBodyBones.LeftMiddleProximal, "L Finger2"),
            (HumanBodyBones.LeftMiddleIntermediate, "L Finger21"),
            (HumanBodyBones.LeftMiddleDistal, "L Finger22"),
            (HumanBodyBones.LeftRingProximal, "L Finger3"),
            (HumanBodyBones.LeftRingIntermediate, "L Finger31"),
            (HumanBodyBones.LeftRingDistal, "L Finger32"),
            (HumanBodyBones.LeftLittleProximal, "L Finger4"),
            (HumanBodyBones.LeftLittleIntermediate, "L Finger41"),
            (HumanBodyBones.LeftLittleDistal, "L Finger42"),
            
            // Right fingers
            (HumanBodyBones.RightThumbProximal, "R Finger0"),
            (HumanBodyBones.RightThumbIntermediate, "R Finger01"),
            (HumanBodyBones.RightThumbDistal, "R Finger02"),
            (HumanBodyBones.RightIndexProximal, "R Finger1"),
            (HumanBodyBones.RightIndexIntermediate, "R Finger11"),
            (HumanBodyBones.RightIndexDistal, "R Finger12"),
            (HumanBodyBones.RightMiddleProximal, "R Finger2"),
            (HumanBodyBones.RightMiddleIntermediate, "R Finger21"),
            (HumanBodyBones.RightMiddleDistal, "R Finger22"),
            (HumanBodyBones.RightRingProximal, "R Finger3"),
            (HumanBodyBones.RightRingIntermediate, "R Finger31"),
            (HumanBodyBones.RightRingDistal, "R Finger32"),
            (HumanBodyBones.RightLittleProximal, "R Finger4"),
            (HumanBodyBones.RightLittleIntermediate, "R Finger41"),
            (HumanBodyBones.RightLittleDistal, "R Finger42"),
        });

        /// <summary>
        /// Matches the previous preset except that the side letter moves to the end of limb and
        /// finger names ("Clavicle L" instead of "L Clavicle"). The spine names and the "Bip01"
        /// root are unchanged, so "Bip01" enters the root list twice.
        /// </summary>
        private static readonly BonePreset Max3DsProFlippedMapping = new("3ds Max Biped (Flipped)", new[]
        {
            // Core
            (HumanBodyBones.Head, "Head"),
            (HumanBodyBones.Neck, "Neck"),
            (HumanBodyBones.Chest, "Spine3"),
            (HumanBodyBones.UpperChest, "Spine1"),
            (HumanBodyBones.Spine, "Spine"),
            (HumanBodyBones.Hips, "Bip01"),

            // Left arm
            (HumanBodyBones.LeftShoulder, "Clavicle L"),
            (HumanBodyBones.LeftUpperArm, "UpperArm L"),
            (HumanBodyBones.LeftLowerArm, "Forearm L"),
            (HumanBodyBones.LeftHand, "Hand L"),

            // Right arm
            (HumanBodyBones.RightShoulder, "Clavicle R"),
            (HumanBodyBones.RightUpperArm, "UpperArm R"),
            (HumanBodyBones.RightLowerArm, "Forearm R"),
            (HumanBodyBones.RightHand, "Hand R"),

            // Left leg
            (HumanBodyBones.LeftUpperLeg, "Thigh L"),
            (HumanBodyBones.LeftLowerLeg, "Calf L"),
            (HumanBodyBones.LeftFoot, "Foot L"),
            (HumanBodyBones.LeftToes, "Toe0 L"),

            // Right leg
            (HumanBodyBones.RightUpperLeg, "Thigh R"),
            (HumanBodyBones.RightLowerLeg, "Calf R"),
            (HumanBodyBones.RightFoot, "Foot R"),
            (HumanBodyBones.RightToes, "Toe0 R"),
            
            // Left fingers
            (HumanBodyBones.LeftThumbProximal, "Finger0 L"),
            (HumanBodyBones.LeftThumbIntermediate, "Finger01 L"),
            (HumanBodyBones.LeftThumbDistal, "Finger02 L"),
            (HumanBodyBones.LeftIndexProximal, "Finger1 L"),
            (HumanBodyBones.LeftIndexIntermediate, "Finger11 L"),
            (HumanBodyBones.LeftIndexDistal, "Finger12 L"),
            (HumanBodyBones.LeftMiddleProximal, "Finger2 L"),
            (HumanBodyBones.LeftMiddleIntermediate, "Finger21 L"),
            (HumanBodyBones.LeftMiddleDistal, "Finger22 L"),
            (HumanBodyBones.LeftRingProximal, "Finger3 L"),
            (HumanBodyBones.LeftRingIntermediate, "Finger31 L"),
            (HumanBodyBones.LeftRingDistal, "Finger32 L"),
            (HumanBodyBones.LeftLittleProximal, "Finger4 L"),
            (HumanBodyBones.LeftLittleIntermediate, "Finger41 L"),
            (HumanBodyBones.LeftLittleDistal, "Finger42 L"),
            
            // Right fingers
            (HumanBodyBones.RightThumbProximal, "Finger0 R"),
            (HumanBodyBones.RightThumbIntermediate, "Finger01 R"),
            (HumanBodyBones.RightThumbDistal, "Finger02 R"),
            (HumanBodyBones.RightIndexProximal, "Finger1 R"),
            (HumanBodyBones.RightIndexIntermediate, "Finger11 R"),
            (HumanBodyBones.RightIndexDistal, "Finger12 R"),
            (HumanBodyBones.RightMiddleProximal, "Finger2 R"),
            (HumanBodyBones.RightMiddleIntermediate, "Finger21 R"),
            (HumanBodyBones.RightMiddleDistal, "Finger22 R"),
            (HumanBodyBones.RightRingProximal, "Finger3 R"),
            (HumanBodyBones.RightRingIntermediate, "Finger31 R"),
            (HumanBodyBones.RightRingDistal, "Finger32 R"),
            (HumanBodyBones.RightLittleProximal, "Finger4 R"),
            (HumanBodyBones.RightLittleIntermediate, "Finger41 R"),
            (HumanBodyBones.RightLittleDistal, "Finger42 R"),
        });

        /// <summary>
        /// Hidden 17-pair preset with no shoulders, toes, upper chest, eyes or fingers. Sided names
        /// end in "_L" or "_R". Its root is "Root", one of five built-in presets that use exactly
        /// that name.
        /// </summary>
        private static readonly BonePreset SolteriaBearCharacterMapping = new("Solteria (Bear Character)", new[]
        {
            // Core
            (HumanBodyBones.Head, "Head"),
            (HumanBodyBones.Neck, "Neck"),
            (HumanBodyBones.Chest, "Spine02"),
            (HumanBodyBones.Spine, "Spine01"),
            (HumanBodyBones.Hips, "Root"),

            // Left arm
            (HumanBodyBones.LeftUpperArm, "UpperArm_L"),
            (HumanBodyBones.LeftLowerArm, "LowerArm_L"),
            (HumanBodyBones.LeftHand, "Hand_L"),

            // Right arm
            (HumanBodyBones.RightUpperArm, "UpperArm_R"),
            (HumanBodyBones.RightLowerArm, "LowerArm_R"),
            (HumanBodyBones.RightHand, "Hand_R"),

            // Left leg
            (HumanBodyBones.LeftUpperLeg, "UpperLeg_L"),
            (HumanBodyBones.LeftLowerLeg, "LowerLeg_L"),
            (HumanBodyBones.LeftFoot, "Foot_L"),

            // Right leg
            (HumanBodyBones.RightUpperLeg, "UpperLeg_R"),
            (HumanBodyBones.RightLowerLeg, "LowerLeg_R"),
            (HumanBodyBones.RightFoot, "Foot_R"),
        }, false);

        /// <summary>
        /// Hidden 19-pair preset with no neck or chest, so Spine is the only bone between Hips and
        /// Head. Its shoulder and upper-arm entries are "UpperArm.01" and "UpperArm.02" with a ".L"
        /// or ".R" suffix, names the next preset reuses for its arms.
        /// </summary>
        private static readonly BonePreset SolteriaWhateverCarMapping = new("Solteria (What The Car Character)", new[]
        {
            // Core
            (HumanBodyBones.Head, "Head"),
            (HumanBodyBones.Spine, "Spine.01"),
            (HumanBodyBones.Hips, "Root"),
            
            // Left arm
            (HumanBodyBones.LeftShoulder, "UpperArm.01.L"),
            (HumanBodyBones.LeftUpperArm, "UpperArm.02.L"),
            (HumanBodyBones.LeftLowerArm, "LowerArm.01.L"),
            (HumanBodyBones.LeftHand, "Hand.L"),
            
            // Right arm 
            (HumanBodyBones.RightShoulder, "UpperArm.01.R"),
            (HumanBodyBones.RightUpperArm, "UpperArm.02.R"),
            (HumanBodyBones.RightLowerArm, "LowerArm.01.R"),
            (HumanBodyBones.RightHand, "Hand.R"),

            // Left leg
            (HumanBodyBones.LeftUpperLeg, "UpperLeg.01.L"),
            (HumanBodyBones.LeftLowerLeg, "LowerLeg.01.L"),
            (HumanBodyBones.LeftFoot, "Foot.L"),
            (HumanBodyBones.LeftToes, "Toe.L"),
            
            // Right leg
            (HumanBodyBones.RightUpperLeg, "UpperLeg.01.R"),
            (HumanBodyBones.RightLowerLeg, "LowerLeg.01.R"),
            (HumanBodyBones.RightFoot, "Foot.R"),
            (HumanBodyBones.RightToes, "Toe.R"),
        }, false);

        /// <summary>
        /// Hidden 20-pair preset with no toes, eyes or fingers. Its six core pairs, including Head
        /// mapped to the name "Wrist", match the hand-character preset below, and its four arm
        /// names per side match the previous preset.
        /// </summary>
        private static readonly BonePreset SolteriaGigaChadMapping = new("Solteria (Giga Chad Character)", new[]
        {
            // Core
            (HumanBodyBones.Head, "Wrist"),
            (HumanBodyBones.Neck, "Neck.01"),
            (HumanBodyBones.UpperChest, "Spine.03"),
            (HumanBodyBones.Chest, "Spine.02"),
            (HumanBodyBones.Spine, "Spine.01"),
            (HumanBodyBones.Hips, "Root"),

            // Left arm
            (HumanBodyBones.LeftShoulder, "UpperArm.01.L"),
            (HumanBodyBones.LeftUpperArm, "UpperArm.02.L"),
            (HumanBodyBones.LeftLowerArm, "LowerArm.01.L"),
            (HumanBodyBones.LeftHand, "Hand.L"),

            // Right arm
            (HumanBodyBones.RightShoulder, "UpperArm.01.R"),
            (HumanBodyBones.RightUpperArm, "UpperArm.02.R"),
            (HumanBodyBones.RightLowerArm, "LowerArm.01.R"),
            (HumanBodyBones.RightHand, "Hand.R"),

            // Left leg
            (HumanBodyBones.LeftUpperLeg, "UpperLeg.L"),
            (HumanBodyBones.LeftLowerLeg, "LowerLeg.L"),
            (HumanBodyBones.LeftFoot, "Foot.L"),

            // Right leg
            (HumanBodyBones.RightUpperLeg, "UpperLeg.R"),
            (HumanBodyBones.RightLowerLeg, "LowerLeg.R"),
            (HumanBodyBones.RightFoot, "Foot.R"),
        }, false);

        /// <summary>
        /// Hidden 22-pair preset with "L_" and "R_" prefixes that includes toes but no eyes or
        /// fingers. Spine, Chest and UpperChest are "Spine1" to "Spine3" in rising order, unlike
        /// the biped presets, which give UpperChest the lower number.
        /// </summary>
        private static readonly BonePreset SolteriaGolferMapping = new("Solteria (Golfer Character)", new[]
        {
            // Core
            (HumanBodyBones.Head, "Head"),
            (HumanBodyBones.Neck, "Neck"),
            (HumanBodyBones.UpperChest, "Spine3"),
            (HumanBodyBones.Chest, "Spine2"),
            (HumanBodyBones.Spine, "Spine1"),
            (HumanBodyBones.Hips, "Root"),

            // Left arm
            (HumanBodyBones.LeftShoulder, "L_Shoulder"),
            (HumanBodyBones.LeftUpperArm, "L_UpperArm"),
            (HumanBodyBones.LeftLowerArm, "L_LowerArm"),
            (HumanBodyBones.LeftHand, "L_Hand"),

            // Right arm
            (HumanBodyBones.RightShoulder, "R_Shoulder"),
            (HumanBodyBones.RightUpperArm, "R_UpperArm"),
            (HumanBodyBones.RightLowerArm, "R_LowerArm"),
            (HumanBodyBones.RightHand, "R_Hand"),

            // Left leg
            (HumanBodyBones.LeftUpperLeg, "L_UpperLeg"),
            (HumanBodyBones.LeftLowerLeg, "L_LowerLeg"),
            (HumanBodyBones.LeftFoot, "L_Foot"),
            (HumanBodyBones.LeftToes, "L_Toe"),

            // Right leg
            (HumanBodyBones.RightUpperLeg, "R_UpperLeg"),
            (HumanBodyBones.RightLowerLeg, "R_LowerLeg"),
            (HumanBodyBones.RightFoot, "R_Foot"),
            (HumanBodyBones.RightToes, "R_Toe"),
        }, false);

        /// <summary>
        /// Hidden 20-pair preset that shares all six core pairs and all leg names with the earlier
        /// 20-pair preset. Its shoulder and upper-arm names ("Shoulder.L", "UpperArm.L") are its
        /// own, while LowerArm ("LowerArm.01.L") and Hand ("Hand.L") match.
        /// </summary>
        private static readonly BonePreset SolteriaHandMapping = new("Solteria (Hand Character)", new[]
        {
            // Core
            (HumanBodyBones.Head, "Wrist"),
            (HumanBodyBones.Neck, "Neck.01"),
            (HumanBodyBones.UpperChest, "Spine.03"),
            (HumanBodyBones.Chest, "Spine.02"),
            (HumanBodyBones.Spine, "Spine.01"),
            (HumanBodyBones.Hips, "Root"),

            // Left arm
            (HumanBodyBones.LeftShoulder, "Shoulder.L"),
            (HumanBodyBones.LeftUpperArm, "UpperArm.L"),
            (HumanBodyBones.LeftLowerArm, "LowerArm.01.L"),
            (HumanBodyBones.LeftHand, "Hand.L"),

            // Right arm
            (HumanBodyBones.RightShoulder, "Shoulder.R"),
            (HumanBodyBones.RightUpperArm, "UpperArm.R"),
            (HumanBodyBones.RightLowerArm, "LowerArm.01.R"),
            (HumanBodyBones.RightHand, "Hand.R"),

            // Left leg
            (HumanBodyBones.LeftUpperLeg, "UpperLeg.L"),
            (HumanBodyBones.LeftLowerLeg, "LowerLeg.L"),
            (HumanBodyBones.LeftFoot, "Foot.L"),

            // Right leg
            (HumanBodyBones.RightUpperLeg, "UpperLeg.R"),
            (HumanBodyBones.RightLowerLeg, "LowerLeg.R"),
            (HumanBodyBones.RightFoot, "Foot.R"),
        }, false);

        /// <summary>
        /// Visible 54-pair preset, registered at index 2, in which each bone name is exactly the
        /// name of its HumanBodyBones member, e.g. (LeftThumbProximal, "LeftThumbProximal"). It
        /// includes both eyes, and its root is "Hips".
        /// </summary>
        private static readonly BonePreset UnityMapping = new("Unity", new[]
        {
            // Core
            (HumanBodyBones.Head, "Head"),
            (HumanBodyBones.Neck, "Neck"),
            (HumanBodyBones.Chest, "Chest"),
            (HumanBodyBones.UpperChest, "UpperChest"),
            (HumanBodyBones.Spine, "Spine"),
            (HumanBodyBones.Hips, "Hips"),

            // Eyes
            (HumanBodyBones.LeftEye, "LeftEye"),
            (HumanBodyBones.RightEye, "RightEye"),

            // Left arm
            (HumanBodyBones.LeftShoulder, "LeftShoulder"),
            (HumanBodyBones.LeftUpperArm, "LeftUpperArm"),
            (HumanBodyBones.LeftLowerArm, "LeftLowerArm"),
            (HumanBodyBones.LeftHand, "LeftHand"),

            // Right arm
            (HumanBodyBones.RightShoulder, "RightShoulder"),
            (HumanBodyBones.RightUpperArm, "RightUpperArm"),
            (HumanBodyBones.RightLowerArm, "RightLowerArm"),
            (HumanBodyBones.RightHand, "RightHand"),

            // Left leg
            (HumanBodyBones.LeftUpperLeg, "LeftUpperLeg"),
            (HumanBodyBones.LeftLowerLeg, "LeftLowerLeg"),
            (HumanBodyBones.LeftFoot, "LeftFoot"),
            (HumanBodyBones.LeftToes, "LeftToes"),

            // Right leg
            (HumanBodyBones.RightUpperLeg, "RightUpperLeg"),
            (HumanBodyBones.RightLowerLeg, "RightLowerLeg"),
            (HumanBodyBones.RightFoot, "RightFoot"),
            (HumanBodyBones.RightToes, "RightToes"),
            
            // Left hand
            (HumanBodyBones.LeftThumbProximal, "LeftThumbProximal"),
            (HumanBodyBones.LeftThumbIntermediate, "LeftThumbIntermediate"),
            (HumanBodyBones.LeftThumbDistal, "LeftThumbDistal"),
            (HumanBodyBones.LeftIndexProximal, "LeftIndexProximal"),
            (HumanBodyBones.LeftIndexIntermediate, "LeftIndexIntermediate"),
            (HumanBodyBones.LeftIndexDistal, "LeftIndexDistal"),
            (HumanBodyBones.LeftMiddleProximal, "LeftMiddleProximal"),
            (HumanBodyBones.LeftMiddleIntermediate, "LeftMiddleIntermediate"),
            (HumanBodyBones.LeftMiddleDistal, "LeftMiddleDistal"),
            (HumanBodyBones.LeftRingProximal, "LeftRingProximal"),
            (HumanBodyBones.LeftRingIntermediate, "LeftRingIntermediate"),
            (HumanBodyBones.LeftRingDistal, "LeftRingDistal"),
            (HumanBodyBones.LeftLittleProximal, "LeftLittleProximal"),
            (HumanBodyBones.LeftLittleIntermediate, "LeftLittleIntermediate"),
            (HumanBodyBones.LeftLittleDistal, "LeftLittleDistal"),
            
            // Right hand
            (HumanBodyBones.RightThumbProximal, "RightThumbProximal"),
            (HumanBodyBones.RightThumbIntermediate, "RightThumbIntermediate"),
            (HumanBodyBones.RightThumbDistal, "RightThumbDistal"),
            (HumanBodyBones.RightIndexProximal, "RightIndexProximal"),
            (HumanBodyBones.RightIndexIntermediate, "RightIndexIntermediate"),
            (HumanBodyBones.RightIndexDistal, "RightIndexDistal"),
            (HumanBodyBones.RightMiddleProximal, "RightMiddleProximal"),
            (HumanBodyBones.RightMiddleIntermediate, "RightMiddleIntermediate"),
            (HumanBodyBones.RightMiddleDistal, "RightMiddleDistal"),
            (HumanBodyBones.RightRingProximal, "RightRingProximal"),
            (HumanBodyBones.RightRingIntermediate, "RightRingIntermediate"),
            (HumanBodyBones.RightRingDistal, "RightRingDistal"),
            (HumanBodyBones.RightLittleProximal, "RightLittleProximal"),
            (HumanBodyBones.RightLittleIntermediate, "RightLittleIntermediate"),
            (HumanBodyBones.RightLittleDistal, "RightLittleDistal")
        });

        /// <summary>
        /// Uses the same spine names as the previous preset, with sided names split by an
        /// underscore after Left or Right ("Left_UpperArm"). It has no eye pairs, so it holds 52
        /// pairs against the previous preset's 54.
        /// </summary>
        private static readonly BonePreset UnderscoreMapping = new("Unity (Underscore)", new[]
        {
            // Core
            (HumanBodyBones.Head, "Head"),
            (HumanBodyBones.Neck, "Neck"),
            (HumanBodyBones.Chest, "Chest"),
            (HumanBodyBones.UpperChest, "UpperChest"),
            (HumanBodyBones.Spine, "Spine"),
            (HumanBodyBones.Hips, "Hips"),

            // Left arm
            (HumanBodyBones.LeftShoulder, "Left_Shoulder"),
            (HumanBodyBones.LeftUpperArm, "Left_UpperArm"),
            (HumanBodyBones.LeftLowerArm, "Left_LowerArm"),
            (HumanBodyBones.LeftHand, "Left_Hand"),

            // Right arm
            (HumanBodyBones.RightShoulder, "Right_Shoulder"),
            (HumanBodyBones.RightUpperArm, "Right_UpperArm"),
            (HumanBodyBones.RightLowerArm, "Right_LowerArm"),
            (HumanBodyBones.RightHand, "Right_Hand"),

            // Left leg
            (HumanBodyBones.LeftUpperLeg, "Left_UpperLeg"),
            (HumanBodyBones.LeftLowerLeg, "Left_LowerLeg"),
            (HumanBodyBones.LeftFoot, "Left_Foot"),
            (HumanBodyBones.LeftToes, "Left_Toes"),

            // Right leg
            (HumanBodyBones.RightUpperLeg, "Right_UpperLeg"),
            (HumanBodyBones.RightLowerLeg, "Right_LowerLeg"),
            (HumanBodyBones.RightFoot, "Right_Foot"),
            (HumanBodyBones.RightToes, "Right_Toes"),

            // Left hand
            (HumanBodyBones.LeftThumbProximal, "Left_ThumbProximal"),
            (HumanBodyBones.LeftThumbIntermediate, "Left_ThumbIntermediate"),
            (HumanBodyBones.LeftThumbDistal, "Left_ThumbDistal"),
            (HumanBodyBones.LeftIndexProximal, "Left_IndexProximal"),
            (HumanBodyBones.LeftIndexIntermediate, "Left_IndexIntermediate"),
            (HumanBodyBones.LeftIndexDistal, "Left_IndexDistal"),
            (HumanBodyBones.LeftMiddleProximal, "Left_MiddleProximal"),
            (HumanBodyBones.LeftMiddleIntermediate, "Left_MiddleIntermediate"),
            (HumanBodyBones.LeftMiddleDistal, "Left_MiddleDistal"),
            (HumanBodyBones.LeftRingProximal, "Left_RingProximal"),
            (HumanBodyBones.LeftRingIntermediate, "Left_RingIntermediate"),
            (HumanBodyBones.LeftRingDistal, "Left_RingDistal"),
            (HumanBodyBones.LeftLittleProximal, "Left_LittleProximal"),
            (HumanBodyBones.LeftLittleIntermediate, "Left_LittleIntermediate"),
            (HumanBodyBones.LeftLittleDistal, "Left_LittleDistal"),

            // Right hand
            (HumanBodyBones.RightThumbProximal, "Right_ThumbProximal"),
            (HumanBodyBones.RightThumbIntermediate, "Right_ThumbIntermediate"),
            (HumanBodyBones.RightThumbDistal, "Right_ThumbDistal"),
            (HumanBodyBones.RightIndexProximal, "Right_IndexProximal"),
            (HumanBodyBones.RightIndexIntermediate, "Right_IndexIntermediate"),
            (HumanBodyBones.RightIndexDistal, "Right_IndexDistal"),
            (HumanBodyBones.RightMiddleProximal, "Right_MiddleProximal"),
            (HumanBodyBones.RightMiddleIntermediate, "Right_MiddleIntermediate"),
            (HumanBodyBones.RightMiddleDistal, "Right_MiddleDistal"),
            (HumanBodyBones.RightRingProximal, "Right_RingProximal"),
            (HumanBodyBones.RightRingIntermediate, "Right_RingIntermediate"),
            (HumanBodyBones.RightRingDistal, "Right_RingDistal"),
            (HumanBodyBones.RightLittleProximal, "Right_LittleProximal"),
            (HumanBodyBones.RightLittleIntermediate, "Right_LittleIntermediate"),
            (HumanBodyBones.RightLittleDistal, "Right_LittleDistal")
        });

        /// <summary>
        /// Largest built-in preset at 55 pairs and the only one that maps Jaw ("C_jaw"). Most names
        /// are lower case with "_l" or "_r" suffixes, the jaw and eyes use C_, L_ and R_ prefixes,
        /// and toes map to "ball_l" and "ball_r". Its root "Pelvis" is shared with an earlier
        /// hidden preset.
        /// </summary>
        private static readonly BonePreset UnrealMapping = new("Unreal", new[]
        {
            // Core
            (HumanBodyBones.Hips, "Pelvis"),
            (HumanBodyBones.Spine, "spine_01"),
            (HumanBodyBones.Chest, "spine_02"),
            (HumanBodyBones.UpperChest, "spine_03"),
            (HumanBodyBones.Head, "head"),
            (HumanBodyBones.Neck, "neck_01"),

            // Jaw and eyes
            (HumanBodyBones.Jaw, "C_jaw"),
            (HumanBodyBones.LeftEye, "L_eye"),
            (HumanBodyBones.RightEye, "R_eye"),

            // Left arm
            (HumanBodyBones.LeftShoulder, "clavicle_l"),
            (HumanBodyBones.LeftUpperArm, "upperarm_l"),
            (HumanBodyBones.LeftLowerArm, "lowerarm_l"),
            (HumanBodyBones.LeftHand, "hand_l"),

            // Right arm
            (HumanBodyBones.RightShoulder, "clavicle_r"),
            (HumanBodyBones.RightUpperArm, "upperarm_r"),
            (HumanBodyBones.RightLowerArm, "lowerarm_r"),
            (HumanBodyBones.RightHand, "hand_r"),

            // Left leg
            (HumanBodyBones.LeftUpperLeg, "thigh_l"),
            (HumanBodyBones.LeftLowerLeg, "calf_l"),
            (HumanBodyBones.LeftFoot, "foot_l"),
            (HumanBodyBones.LeftToes, "ball_l"),

            // Right leg
            (HumanBodyBones.RightUpperLeg, "thigh_r"),
            (HumanBodyBones.RightLowerLeg, "calf_r"),
            (HumanBodyBones.RightFoot, "foot_r"),
            (HumanBodyBones.RightToes, "ball_r"),
            
            // Left hand
            (HumanBodyBones.LeftThumbProximal, "thumb_01_l"),
            (HumanBodyBones.LeftThumbIntermediate, "thumb_02_l"),
            (HumanBodyBones.LeftThumbDistal, "thumb_03_l"),
            (HumanBodyBones.LeftIndexProximal, "index_01_l"),
            (HumanBodyBones.LeftIndexIntermediate, "index_02_l"),
            (HumanBodyBones.LeftIndexDistal, "index_03_l"),
            (HumanBodyBones.LeftMiddleProximal, "middle_01_l"),
            (HumanBodyBones.LeftMiddleIntermediate, "middle_02_l"),
            (HumanBodyBones.LeftMiddleDistal, "middle_03_l"),
            (HumanBodyBones.LeftRingProximal, "ring_01_l"),
            (HumanBodyBones.LeftRingIntermediate, "ring_02_l"),
            (HumanBodyBones.LeftRingDistal, "ring_03_l"),
            (HumanBodyBones.LeftLittleProximal, "pinky_01_l"),
            (HumanBodyBones.LeftLittleIntermediate, "pinky_02_l"),
            (HumanBodyBones.LeftLittleDistal, "pinky_03_l"),
            
            // Right hand
            (HumanBodyBones.RightThumbProximal, "thumb_01_r"),
            (HumanBodyBones.RightThumbIntermediate, "thumb_02_r"),
            (HumanBodyBones.RightThumbDistal, "thumb_03_r"),
            (HumanBodyBones.RightIndexProximal, "index_01_r"),
            (HumanBodyBones.RightIndexIntermediate, "index_02_r"),
            (HumanBodyBones.RightIndexDistal, "index_03_r"),
            (HumanBodyBones.RightMiddleProximal, "middle_01_r"),
            (HumanBodyBones.RightMiddleIntermediate, "middle_02_r"),
            (HumanBodyBones.RightMiddleDistal, "middle_03_r"),
            (HumanBodyBones.RightRingProximal, "ring_01_r"),
            (HumanBodyBones.RightRingIntermediate, "ring_02_r"),
            (HumanBodyBones.RightRingDistal, "ring_03_r"),
            (HumanBodyBones.RightLittleProximal, "pinky_01_r"),
            (HumanBodyBones.RightLittleIntermediate, "pinky_02_r"),
            (HumanBodyBones.RightLittleDistal, "pinky_03_r"),
            
        });
        #endregion
    }
}
