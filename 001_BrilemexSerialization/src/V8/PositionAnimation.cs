/*
 * Holds X, Y and Z AnimationCurve references. Upgrade copies the three references from the V7
 * form, so the Unity curve objects are shared between both versions rather than duplicated.
 */
using JetBrains.Annotations;
using Brilemex.Serialization.V7;
using UnityEngine;

namespace Brilemex.Serialization.V8
{
    public sealed class PositionAnimation
    {
        [NotNull]
        public AnimationCurve X { get; set; }
        
        [NotNull]
        public AnimationCurve Y { get; set; }
        
        [NotNull]
        public AnimationCurve Z { get; set; }

        [NotNull]
        public static PositionAnimation Upgrade([NotNull] global::Brilemex.Serialization.V7.PositionAnimation old) => new PositionAnimation()
        {
            X = old.X,
            Y = old.Y,
            Z = old.Z,
        };

    }
}
