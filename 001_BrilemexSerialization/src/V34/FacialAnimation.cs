/*
 * Keeps a facial animation's named blend-shape curves, its head and camera pose tracks and a
 * rotation track for each eye. Upgrade converts the nested pose and rotation parts through their
 * own Upgrade methods.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V34
{
  public sealed class FacialAnimation
  {
    public int Id { get; set; }

    /// <summary>
    /// Upgrade assigns the V33 blend-shape list directly, so the name and curve pairs are neither
    /// converted nor checked for duplicate names.
    /// </summary>
    [NotNull]
    public List<(string name, AnimationCurve curve)> BlendShapes { get; set; }

    [NotNull]
    public PoseAnimation HeadPose { get; set; }

    [NotNull]
    public PoseAnimation CameraPose { get; set; }

    [NotNull]
    public RotationAnimation LeftEye { get; set; }

    [NotNull]
    public RotationAnimation RightEye { get; set; }

    [NotNull]
    public static FacialAnimation Upgrade([NotNull] V33.FacialAnimation old)
      => new FacialAnimation {
        Id = old.Id,
        BlendShapes = old.BlendShapes,
        HeadPose = PoseAnimation.Upgrade(old.HeadPose),
        CameraPose = PoseAnimation.Upgrade(old.CameraPose),
        LeftEye = RotationAnimation.Upgrade(old.LeftEye),
        RightEye = RotationAnimation.Upgrade(old.RightEye) };
  }
}
