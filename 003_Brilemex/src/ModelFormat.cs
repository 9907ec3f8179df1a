/*
 * Describes each supported model file format: display name, export extension, file-dialog filter,
 * accepted import extensions, exporter, target coordinate system and how rotations are written.
 * The static instances are registered in a list. FromFileName scans that list by extension to pick
 * a format for a file. EulerRotationFormat carries an order and a unit, while
 * QuaternionRotationFormat carries nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using Brilemex.Serialization;
using TriLibCore.SFB;

namespace Brilemex
{
    /// <summary>
    /// How a format stores rotations; the export formats below implement it.
    /// </summary>
    public interface IRotationConversion
    {
    }

    public sealed partial class ModelFormat
    {
        static readonly List<ModelFormat> formats = new List<ModelFormat>();

        /// <summary>
        /// FBX writes Euler angles in YXZ order and radians; GLTF2 and VRM below write quaternions,
        /// each with its own GltfExporter instance.
        /// </summary>
        [NotNull] static readonly ModelFormat fbx = new ModelFormat(
            "FBX",
            "fbx",
            importExtensions: new[] { ".fbx" },
            new FbxSceneExporter(),
            CoordinateSystem.Blender,
            new EulerRotationFormat(RotationOrder.YXZ, RotationUnit.Radians));

        [NotNull] static readonly ModelFormat gltf = new ModelFormat(
            "GLTF2",
            "glb",
            importExtensions: new[] { ".glb", ".gltf" },
            new GltfExporter(),
            CoordinateSystem.Blender,
            new QuaternionRotationFormat());

        [NotNull] static readonly ModelFormat vrm = new ModelFormat(
            "VRM",
            "vrm",
            importExtensions: new[] { ".vrm" },
            new GltfExporter(),
            CoordinateSystem.Blender,
            new QuaternionRotationFormat());

        /// <summary>
        /// Static field initializers run before this body, so the instances are non-null when
        /// added; list order decides which format FromFileName tries first.
        /// </summary>
        static ModelFormat()
        {
            formats.Add(Gltf2);
            formats.Add(Fbx);
            formats.Add(Vrm);
        }

        [NotNull] readonly IExporter exporter;
        [NotNull] readonly string exportExtension;
        [NotNull] readonly ExtensionFilter filter;
        [NotNull] readonly string[] importExtensions;
        [NotNull] readonly string name;

        readonly IRotationConversion rotationFormat;

        ModelFormat(
            [NotNull] string name,
            [NotNull] string exportExtension,
            [NotNull] string[] importExtensions,
            [NotNull] IExporter exporter,
            CoordinateSystem coordinateSystem,
            IRotationConversion rotationFormat)
        {
            this.name = name;
            this.exportExtension = exportExtension;
            // For fbx this gives a filter named "*.fbx" that matches the extension "fbx", which
            // has no leading dot, unlike the importExtensions entries.
            this.filter = new ExtensionFilter("*." + exportExtension, exportExtension);
            this.importExtensions = importExtensions;
            this.exporter = exporter;
            CoordinateSystem = coordinateSystem;
            this.rotationFormat = rotationFormat;
        }
        [NotNull] public static ModelFormat Gltf2 => gltf;
        [NotNull] public static ModelFormat Fbx => fbx;
        [NotNull] public static ModelFormat Vrm => vrm;

        public CoordinateSystem CoordinateSystem { get; }
        [NotNull] public IExporter Exporter => exporter;
        [NotNull] public string ExportExtension => exportExtension;
        public ExtensionFilter ExtensionFilter => filter;
        [NotNull] public string[] ImportExtensions => importExtensions;
        [NotNull] public string Name => name;
        public IRotationConversion RotationFormat => rotationFormat;

        /// <summary>
        /// Path.GetExtension keeps the dot and the original case, so "Model.GLB" gives ".GLB",
        /// which is lowered to ".glb" and matches GLTF2. A name with no extension or an unlisted
        /// one returns null.
        /// </summary>
        public static ModelFormat FromFileName(string fileName)
        {
            var extension = Path.GetExtension(fileName);

            foreach (var format in formats)
            {
                if (format.ImportExtensions.Contains(extension.ToLowerInvariant()))
                    return format;
            }

            return null;
        }

        /// <summary>
        /// Holds the Euler order and unit given at construction and exposes both read-only.
        /// </summary>
        public sealed class EulerRotationFormat : IRotationConversion
        {
            readonly RotationOrder order;
            readonly RotationUnit unit;
            public EulerRotationFormat(RotationOrder order, RotationUnit unit)
            {
                this.order = order;
                this.unit = unit;
            }
            public RotationOrder RotationOrder => order;
            public RotationUnit RotationUnit => unit;
        }
        /// <summary>
        /// Has no settings; the type alone marks quaternion output.
        /// </summary>
        public sealed class QuaternionRotationFormat : IRotationConversion
        {
        }
    }
}
