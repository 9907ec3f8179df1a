/*
 * Holds one V43 keyed pose at a frame, with a key type and an optional edited pose, upgraded from
 * V42.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V43
{
    public sealed class SalientPose
    {
        [CanBeNull]
        public EditedPose EditedPose { get; set; }

        public int Frame { get; set; }

        public KeyType Type { get; set; }

        public static SalientPose Upgrade([NotNull] V42.SalientPose old)
        {
            // A null EditedPose is kept as null instead of being passed to EditedPose.Upgrade. The
            // key type is cast by number.
            return new SalientPose
            {
                Type = (KeyType) old.Type,
                Frame = old.Frame,
                EditedPose = old.EditedPose == null ? null : V43.EditedPose.Upgrade(old.EditedPose)
            };
        }
    }
}
