using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V30 {
    /// <summary>
    /// Type for sparse editing of animation carrying over relative offset of poses when trimming using in-point.
    /// </summary>
    public sealed class SalientAnimation {
        /// <summary>
        /// Type determining which poses (could be none) need to be adjusted with regards to the in-point.
        /// </summary>
        public SalientAnimationType Type { get; set; }
        /// <summary>
        /// List of key poses that determine from which point to extract the pose to preseve the keyframe position from the in-point.
        /// </summary>
        [NotNull] public System.Collections.Generic.List<SalientPose> Poses { get; set; }
        /// <summary>
        /// Upgrade using previous version.
        /// </summary>
        public static SalientAnimation Upgrade([NotNull] global::Brilemex.Serialization.V29.SalientAnimation old) =>
            new SalientAnimation {
                Type = (SalientAnimationType) old.Type,
                Poses = old.Poses.Select(SalientPose.Upgrade).ToList()
            };
    }

    /// <summary>
    /// Represents key pose like in-point or out-point of a ranged take and which animation timeline it belongs to.
    /// </summary>
    public sealed class SalientPose {
        /// <summary>
        /// Type of pose to extract from the input animation clip.
        /// </summary>
        public KeyType Type { get; set; }
        /// <summary>
        /// Frame to extract the pose from.
        /// </summary>
        public int Frame { get; set; }
        /// <summary>
        /// Upgrade using the old version.
        /// </summary>
        public static SalientPose Upgrade([NotNull] global::Brilemex.Serialization.V29.SalientPose old) => new SalientPose { Type = (KeyType) old.Type, Frame = old.Frame };
    }
}
