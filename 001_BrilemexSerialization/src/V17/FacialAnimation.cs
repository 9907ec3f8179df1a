/*
 * Holds one V17 facial animation: a duration, named blend shape curves, head and camera pose
 * tracks, and a rotation track for each eye. Upgrade converts the four tracks through
 * PoseAnimation.Upgrade and RotationAnimation.Upgrade. The id, the duration and the blend shape
 * list pass over as they are.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V17;

public sealed class FacialAnimation
{
    public int Id { set; get; }
    public float Duration { set; get; }
    [NotNull] public List<(string, AnimationCurve)> BlendShapes { set; get; }
    [NotNull] public PoseAnimation HeadPose { set; get; }
    [NotNull] public PoseAnimation CameraPose { set; get; }
    [NotNull] public RotationAnimation LeftEye { set; get; }
    [NotNull] public RotationAnimation RightEye { set; get; }

    [NotNull]
    public static FacialAnimation Upgrade([NotNull] V16.FacialAnimation old) => new()
    {
        Id = old.Id,
        Duration = old.Duration,
        BlendShapes = old.BlendShapes,
        HeadPose = PoseAnimation.Upgrade(old.HeadPose),
        CameraPose = PoseAnimation.Upgrade(old.CameraPose),
        LeftEye = RotationAnimation.Upgrade(old.LeftEye),
        RightEye = RotationAnimation.Upgrade(old.RightEye)
    };
}
