/*
 * Holds a face recording as head and camera pose animations, two eye rotation animations and one
 * curve per blend shape, and rebuilds it from the previous format. Pose and rotation parts go
 * through their own Upgrade, while blend shapes are rebuilt into a new dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V46
{

public sealed class FaceAnimation
{
    [NotNull]   public Dictionary<FaceBlendShape, AnimationCurve>   BlendShapes    { get; set; }
    [NotNull]   public PoseAnimation                                CameraPose     { get; set; }
    [NotNull]   public PoseAnimation                                HeadPose       { get; set; }
    [NotNull]   public RotationAnimation                            LeftEye        { get; set; }
    [NotNull]   public RotationAnimation                            RightEye       { get; set; }

    /// <summary>
    /// Each blend-shape key is cast to this version's FaceBlendShape while the AnimationCurve
    /// values are reused rather than cloned. ToDictionary throws if two old keys convert to the
    /// same new key.
    /// </summary>
    [NotNull]
    public static FaceAnimation Upgrade([NotNull] V45.FaceAnimation old) =>
        new FaceAnimation
        {
            HeadPose       = PoseAnimation     .Upgrade(old.HeadPose),
            CameraPose     = PoseAnimation     .Upgrade(old.CameraPose),
            BlendShapes    = old.BlendShapes.ToDictionary(k => (FaceBlendShape) k.Key,
                                                          k => k.Value),
            LeftEye        = RotationAnimation .Upgrade(old.LeftEye),
            RightEye       = RotationAnimation .Upgrade(old.RightEye),
        };
}

}
