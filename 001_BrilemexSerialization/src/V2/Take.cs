/*
 * Defines the V2 take and its calibration records, and converts a V1 take by handing each
 * animation to the matching V2 Upgrade. One TransformAnimation.Upgrade serves five tracks: the
 * general transform, the headset, both controllers and the head relative to the phone.
 */
using JetBrains.Annotations;
using UnityEngine;


namespace Brilemex.Serialization.V2 {
  public sealed class Take {
    /// <summary>
    /// V1 has no lip-sync animation or calibration lengths, so both start as null. Every other
    /// animation that is present is passed through its own Upgrade; an absent one stays null.
    /// </summary>
    [NotNull] public static Take Upgrade([NotNull] V1.Take old) {
      return new Take
      {
        Name = old.Name,
        AnimatableId = old.AnimatableId,
        RecordingSettings = V2.RecordingSettings.Upgrade(old.RecordingSettings),
        HumanAnimation = old.HumanAnimation == null ? null : V2.HumanAnimation.Upgrade(old.HumanAnimation),
        FacialAnimation = old.FacialAnimation == null ? null : V2.FacialAnimation.Upgrade(old.FacialAnimation),
        LipSyncAnimation = null,
        AudioClipAnimation = old.AudioClipAnimation == null ? null : V2.AudioClipAnimation.Upgrade(old.AudioClipAnimation),
        TransformAnimation = old.TransformAnimation == null ? null : V2.TransformAnimation.Upgrade(old.TransformAnimation),
        HeadsetAnimation = old.HeadsetAnimation == null ? null : V2.TransformAnimation.Upgrade(old.HeadsetAnimation),
        LeftControllerAnimation = old.LeftControllerAnimation == null ? null : V2.TransformAnimation.Upgrade(old.LeftControllerAnimation),
        RightControllerAnimation = old.RightControllerAnimation == null ? null : V2.TransformAnimation.Upgrade(old.RightControllerAnimation),
        HeadRelativeToPhoneAnimation = old.HeadRelativeToPhoneAnimation == null ? null : V2.TransformAnimation.Upgrade(old.HeadRelativeToPhoneAnimation),
        VRPhonePose = old.VRPhonePose,
        ARPhonePose = old.ARPhonePose,
        CalibrationLengths = null,
        In = old.In,
        Out = old.Out,
        CurrentTime = old.CurrentTime
      };
    }

    [NotNull] public string               Name                        { get; set; }
    /// <summary>
    /// Upgrade copies this unchanged, and Animatable.Upgrade copies Animatable.Id as-is, so any
    /// match between the two survives conversion.
    /// </summary>
    public           int?                 AnimatableId                { get; set; }
    [NotNull] public RecordingSettings    RecordingSettings           { get; set; }
    [CanBeNull] public HumanAnimation     HumanAnimation              { get; set; }
    [CanBeNull] public FacialAnimation    FacialAnimation             { get; set; }
    [CanBeNull] public LipSyncAnimation   LipSyncAnimation            { get; set; }
    [CanBeNull] public AudioClipAnimation AudioClipAnimation          { get; set; }
    [CanBeNull] public TransformAnimation TransformAnimation          { get; set; }
    [CanBeNull] public TransformAnimation HeadsetAnimation            { get; set; }
    [CanBeNull] public TransformAnimation LeftControllerAnimation     { get; set; }
    [CanBeNull] public TransformAnimation RightControllerAnimation    { get; set; }
    [CanBeNull] public TransformAnimation HeadRelativeToPhoneAnimation{ get; set; }
    /// <summary>
    /// Pose is a struct, so these nullable values are copied rather than shared; null in V1 stays
    /// null.
    /// </summary>
    public Pose? VRPhonePose { get; set; }
    public Pose? ARPhonePose { get; set; }

    /// <summary>
    /// Always null right after Upgrade, so readers must check it before reaching the calibration
    /// data inside.
    /// </summary>
    [CanBeNull] public CalibrationLengths CalibrationLengths { get; set; }
    /// <summary>
    /// In and Out are copied as nullable floats, so an unset range stays unset; CurrentTime is a
    /// plain float copied as-is.
    /// </summary>
    public float? In { get; set; }
    public float? Out { get; set; }
    public float  CurrentTime { get; set; }
  }

  /// <summary>
  /// Groups a calibration record with eight float body measurements. The NotNull mark means a
  /// CalibrationLengths is expected to carry its CalibrationData.
  /// </summary>
  public class CalibrationLengths {
    [NotNull] public CalibrationData CalibrationData { get; set; }
    public float ShoulderHeight{ get; set; }
    public float OuterShoulderWidth{ get; set; }
    public float UpperArmLength{ get; set; }
    public float LowerArmLength{ get; set; }
    public float UpperLegLength{ get; set; }
    public float LowerLegLength{ get; set; }
    public float ChestLength{ get; set; }
    public float NeckLength{ get; set; }
  }

  /// <summary>
  /// Each target is optional, so any of the eight may be null on its own. Scale and the pelvis
  /// fields are value types, so they always hold a value, zero by default.
  /// </summary>
  public class CalibrationData {
    public float Scale { get; set; }
    [CanBeNull] public CalibrationDataTarget Head      { get; set; }
    [CanBeNull] public CalibrationDataTarget LeftHand  { get; set; }
    [CanBeNull] public CalibrationDataTarget RightHand { get; set; }
    [CanBeNull] public CalibrationDataTarget Pelvis    { get; set; }
    [CanBeNull] public CalibrationDataTarget LeftFoot  { get; set; }
    [CanBeNull] public CalibrationDataTarget RightFoot { get; set; }
    [CanBeNull] public CalibrationDataTarget LeftLegGoal  { get; set; }
    [CanBeNull] public CalibrationDataTarget RightLegGoal { get; set; }

    public Vector3 PelvisTargetRight  { get; set; }
    public float   PelvisPositionWeight { get; set; }
    public float   PelvisRotationWeight { get; set; }
  }

  /// <summary>
  /// A local offset plus a Used flag. Vector3 and Quaternion are structs, so a target built without
  /// setting LocalRotation holds the all-zero quaternion, not identity.
  /// </summary>
  public class CalibrationDataTarget {
    public bool    Used          { get; set; }
    public Vector3 LocalPosition { get; set; }
    public Quaternion LocalRotation { get; set; }
  }
}
