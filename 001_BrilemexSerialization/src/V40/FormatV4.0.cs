using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using V39 = Brilemex.Serialization.V39;

namespace Brilemex.Serialization.V40
{
    /// <summary>
    /// The root of a saved project in this format version. It is built from the previous format's
    /// root by Upgrade.
    /// </summary>
    public sealed class SerializedProject
    {
        /// <summary>
        /// Null when the saved scene had no directional light.
        /// </summary>
        [CanBeNull]
        public SerializableDirectionalLight DirectionalLight { get; set; }

        /// <summary>
        /// The project-wide playback rate.
        /// </summary>
        [NotNull]
        public FrameRate FrameRate { get; set; }

        /// <summary>
        /// Name of the application that last wrote the file.
        /// </summary>
        [NotNull]
        public string LastSavedByApplicationName { get; set; }

        /// <summary>
        /// Stored as text, so it is never parsed during the upgrade.
        /// </summary>
        [NotNull]
        public string LastSavedTimestamp { get; set; }

        /// <summary>
        /// The characters in the project. Clips refer to them through BrilemexId.
        /// </summary>
        [NotNull]
        public List<Brilemex> Brilemexs { get; set; }

        /// <summary>
        /// Counter used when naming the next recorded take.
        /// </summary>
        public int NextAvailableTakeNumber { get; set; }

        /// <summary>
        /// Textured quads that form the skybox.
        /// </summary>
        [NotNull]
        public List<MeshFromTexture> SkyboxTextures { get; set; }

        /// <summary>
        /// Recorded takes. Clips refer to them through TakeReferenceId.
        /// </summary>
        [NotNull]
        public List<Take> Takes { get; set; }

        /// <summary>
        /// The timeline snapshot that holds the tracks and annotations.
        /// </summary>
        [NotNull]
        public Timeline Timeline { get; set; }

        /// <summary>
        /// Flat textured quads placed in the scene.
        /// </summary>
        [NotNull]
        public List<MeshFromTexture> TwoDimensionalTexture { get; set; }

        /// <summary>
        /// Upgrades each part through its own Upgrade method. The light is the only optional part.
        /// Every list must be present in the old project, because Select on a null list throws.
        /// </summary>
        [NotNull]
        public static SerializedProject Upgrade([NotNull] V39.SerializedProject old) => new SerializedProject
        {
            FrameRate = FrameRate.Upgrade(old.FrameRate),
            LastSavedByApplicationName = old.LastSavedByApplicationName,
            LastSavedTimestamp = old.LastSavedTimestamp,
            NextAvailableTakeNumber = old.NextAvailableTakeNumber,
            Brilemexs = old.Brilemexs.Select(Brilemex.Upgrade).ToList(),
            Takes = old.Takes.Select(Take.Upgrade).ToList(),
            Timeline = Timeline.Upgrade(old.Timeline),
            DirectionalLight = old.DirectionalLight == null
                ? null
                : SerializableDirectionalLight.Upgrade(old.DirectionalLight),
            SkyboxTextures = old.SkyboxTextures.Select(MeshFromTexture.Upgrade).ToList(),
            TwoDimensionalTexture = old.TwoDimensionalTexture.Select(MeshFromTexture.Upgrade).ToList(),
        };
    }

    /// <summary>
    /// The object we want to operate on.
    /// </summary>
    public sealed class Brilemex
    {
        /// <summary>
        /// Renames blend shapes before they are tweaked for apple scale values.
        /// </summary>
        [NotNull]
        public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }

        /// <summary>
        /// Whether to strip any baked animation off of the skeleton before retargetting it to
        /// the solve.
        /// </summary>
        public bool EnforceTPoseOnImport { get; set; }

        /// <summary>
        /// Unique within the project.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Mapping of the blend shapes depending on the orientation of the user's left eye.
        /// </summary>
        [NotNull]
        public EyeRemapValues LeftEyeRemapValues { get; set; }

        /// <summary>
        /// Demarcates whether model "spawns" in a space separate from the body indicator.
        /// </summary>
        public BrilemexModelType ModelType { get; set; }

        /// <summary>
        /// Web-based or user file path where the model is.
        /// </summary>
        [NotNull]
        public string Path { get; set; }

        /// <summary>
        /// Per-bone Euler offsets to apply before retargeting the motion-capture.
        /// </summary>
        [NotNull]
        public Dictionary<HumanBodyBones, Vector3> PoseOffsets { get; set; }

        /// <summary>
        /// Mapping of the blend shapes depending on the orientation of the user's right eye.
        /// </summary>
        [NotNull]
        public EyeRemapValues RightEyeRemapValues { get; set; }

        /// <summary>
        /// Name of the humanoid avatar. Not used for visualization but can be used for disambiguation.
        /// </summary>
        [NotNull]
        public string UserName { get; set; }

        /// <summary>
        /// Both eye remap values and the blend shape remapping list must exist in the old data. The
        /// PoseOffsets dictionary is shared by reference. Unlike the other upgrades, the result is
        /// not marked NotNull.
        /// </summary>
        public static Brilemex Upgrade([NotNull] V39.Brilemex old) => new Brilemex
        {
            Id = old.Id,

            // This let's the UI disambiguate the default model from the custom one.
            ModelType = (BrilemexModelType)old.ModelType,
            Path = old.Path,
            AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping.Select(RemappingBlendShapeApple.Upgrade)
                .ToList(),
            LeftEyeRemapValues = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
            RightEyeRemapValues = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
            PoseOffsets = old.PoseOffsets,
            EnforceTPoseOnImport = old.EnforceTPoseOnImport,
            UserName = old.UserName,
        };
    }
}
