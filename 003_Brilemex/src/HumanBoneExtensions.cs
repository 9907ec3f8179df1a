/*
 * Extension methods on Unity's HumanBodyBones that test a bone's membership in BoneGroups
 * collections and map a bone to its counterpart on the other side of the body; they keep no state
 * and need no call order.
 */
using UnityEngine;
using System.Linq;

namespace Brilemex
{
  /// <summary>
  /// Each helper works from its argument and the BoneGroups collections alone, so results depend
  /// only on what those collections hold when called.
  /// </summary>
  public static class HumanBoneExtensions
  {
    /// <summary>
    /// True exactly when the bone appears in BoneGroups.FingerBones; the System.Linq Contains call
    /// does the lookup, so its cost depends on that collection's type.
    /// </summary>
    public static bool IsPrimaryBone(this HumanBodyBones bone) => BoneGroups.FingerBones.Contains(bone);
    /// <summary>
    /// True exactly when the bone appears in BoneGroups.FingerDistalBones, tested the same way as
    /// the method above.
    /// </summary>
    public static bool IsSecondaryBone(this HumanBodyBones bone) => BoneGroups.FingerDistalBones.Contains(bone);

    /// <summary>
    /// Midline bones (Spine, Chest, UpperChest, Neck, Head, Hips, Jaw) and LastBone give null, so
    /// callers must handle a missing mirror; each paired bone swaps Left and Right, e.g.
    /// LeftIndexDistal gives RightIndexDistal, and mirroring a paired bone twice returns the
    /// original. A value matched by none of the listed arms, such as an integer cast outside the
    /// named members, throws UnreachableCodeException.
    /// </summary>
    public static HumanBodyBones? Mirror(this HumanBodyBones bone) => bone switch
    {
      HumanBodyBones.Spine => null,
      HumanBodyBones.Chest => null,
      HumanBodyBones.UpperChest => null,
      HumanBodyBones.Neck => null,
      HumanBodyBones.Head => null,
      HumanBodyBones.Hips => null,
      HumanBodyBones.Jaw => null,
      HumanBodyBones.LastBone => null,
      HumanBodyBones.LeftUpperLeg => HumanBodyBones.RightUpperLeg,
      HumanBodyBones.RightUpperLeg => HumanBodyBones.LeftUpperLeg,
      HumanBodyBones.LeftLowerLeg => HumanBodyBones.RightLowerLeg,
      HumanBodyBones.RightLowerLeg => HumanBodyBones.LeftLowerLeg,
      HumanBodyBones.LeftFoot => HumanBodyBones.RightFoot,
      HumanBodyBones.RightFoot => HumanBodyBones.LeftFoot,
      HumanBodyBones.LeftToes => HumanBodyBones.RightToes,
      HumanBodyBones.RightToes => HumanBodyBones.LeftToes,
      HumanBodyBones.LeftEye => HumanBodyBones.RightEye,
      HumanBodyBones.RightEye => HumanBodyBones.LeftEye,
      HumanBodyBones.LeftShoulder => HumanBodyBones.RightShoulder,
      HumanBodyBones.RightShoulder => HumanBodyBones.LeftShoulder,
      HumanBodyBones.LeftUpperArm => HumanBodyBones.RightUpperArm,
      HumanBodyBones.RightUpperArm => HumanBodyBones.LeftUpperArm,
      HumanBodyBones.LeftLowerArm => HumanBodyBones.RightLowerArm,
      HumanBodyBones.RightLowerArm => HumanBodyBones.LeftLowerArm,
      HumanBodyBones.LeftHand => HumanBodyBones.RightHand,
      HumanBodyBones.RightHand => HumanBodyBones.LeftHand,
      HumanBodyBones.LeftThumbProximal => HumanBodyBones.RightThumbProximal,
      HumanBodyBones.LeftThumbIntermediate => HumanBodyBones.RightThumbIntermediate,
      HumanBodyBones.LeftThumbDistal => HumanBodyBones.RightThumbDistal,
      HumanBodyBones.LeftIndexProximal => HumanBodyBones.RightIndexProximal,
      HumanBodyBones.LeftIndexIntermediate => HumanBodyBones.RightIndexIntermediate,
      HumanBodyBones.LeftIndexDistal => HumanBodyBones.RightIndexDistal,
      HumanBodyBones.LeftMiddleProximal => HumanBodyBones.RightMiddleProximal,
      HumanBodyBones.LeftMiddleIntermediate => HumanBodyBones.RightMiddleIntermediate,
      HumanBodyBones.LeftMiddleDistal => HumanBodyBones.RightMiddleDistal,
      HumanBodyBones.LeftRingProximal => HumanBodyBones.RightRingProximal,
      HumanBodyBones.LeftRingIntermediate => HumanBodyBones.RightRingIntermediate,
      HumanBodyBones.LeftRingDistal => HumanBodyBones.RightRingDistal,
      HumanBodyBones.LeftLittleProximal => HumanBodyBones.RightLittleProximal,
      HumanBodyBones.LeftLittleIntermediate => HumanBodyBones.RightLittleIntermediate,
      HumanBodyBones.LeftLittleDistal => HumanBodyBones.RightLittleDistal,
      HumanBodyBones.RightThumbProximal => HumanBodyBones.LeftThumbProximal,
      HumanBodyBones.RightThumbIntermediate => HumanBodyBones.LeftThumbIntermediate,
      HumanBodyBones.RightThumbDistal => HumanBodyBones.LeftThumbDistal,
      HumanBodyBones.RightIndexProximal => HumanBodyBones.LeftIndexProximal,
      HumanBodyBones.RightIndexIntermediate => HumanBodyBones.LeftIndexIntermediate,
      HumanBodyBones.RightIndexDistal => HumanBodyBones.LeftIndexDistal,
      HumanBodyBones.RightMiddleProximal => HumanBodyBones.LeftMiddleProximal,
      HumanBodyBones.RightMiddleIntermediate => HumanBodyBones.LeftMiddleIntermediate,
      HumanBodyBones.RightMiddleDistal => HumanBodyBones.LeftMiddleDistal,
      HumanBodyBones.RightRingProximal => HumanBodyBones.LeftRingProximal,
      HumanBodyBones.RightRingIntermediate => HumanBodyBones.LeftRingIntermediate,
      HumanBodyBones.RightRingDistal => HumanBodyBones.LeftRingDistal,
      HumanBodyBones.RightLittleProximal => HumanBodyBones.LeftLittleProximal,
      HumanBodyBones.RightLittleIntermediate => HumanBodyBones.LeftLittleIntermediate,
      HumanBodyBones.RightLittleDistal => HumanBodyBones.LeftLittleDistal,
      _ => throw new UnreachableCodeException(),
    };
  }
}
