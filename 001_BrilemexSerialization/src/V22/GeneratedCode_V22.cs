/*
 * Defines the V22 layout of a saved project and converts a V21 project into it.
 * SerializedProject.Upgrade is the entry point. It walks each V21 collection, passes every element
 * to the matching type's static Upgrade, and gathers the results into new lists, so one call
 * rebuilds the whole object graph. Brilemex, EyeRemapValues, RemappingBlendShapeApple and Take
 * copy their scalar fields unchanged. They hand nested objects to the nested type's own Upgrade,
 * so each type only has to know about its direct children.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JetBrains.Annotations;
namespace Brilemex.Serialization.V22 {
  /// <summary>
  /// Root object of a V22 save. Every list here is marked NotNull, so a project with nothing in it
  /// holds empty lists rather than nulls.
  /// </summary>
  public sealed class SerializedProject {
    [NotNull] public List<HumanAnimation> HumanAnimations { get; set; }
    [NotNull] public List<FacialAnimation> FacialAnimations { get; set; }
    [NotNull] public List<LipSyncAnimation> LipSyncAnimations { get; set; }
    [NotNull] public List<AudioClipAnimation> AudioClipAnimations { get; set; }
    [NotNull] public List<TriangulatedPoseAnimation> TriangulatedPoseAnimations { get; set; }
    [NotNull] public List<VideoAnimation> VideoAnimations { get; set; }
    /// <summary>
    /// Copied as stored; it is not recomputed from Takes, so the counter carries over even if takes
    /// were removed before the upgrade.
    /// </summary>
    public int NextAvailableTakeNumber { get; set; }
    [NotNull] public List<Brilemex> Brilemexs { get; set; }
    [NotNull] public List<Take> Takes { get; set; }
    [NotNull] public Timeline Timeline { get; set; }
    [NotNull] public List<MeshFromTexture> SkyboxTextures { get; set; }
    [NotNull] public List<MeshFromTexture> TwoDimensionalTexture { get; set; }
    /// <summary>
    /// This is the only optional member of the root, and Upgrade is the only place that checks it
    /// for null.
    /// </summary>
    [CanBeNull] public SerializableDirectionalLight DirectionalLight { get; set; }
    /// <summary>
    /// Each list is rebuilt with Select(...).ToList(), so the new list has the same count and order
    /// as the old one. Timeline is a single object and goes through Timeline.Upgrade directly. The
    /// `is var` pattern binds DirectionalLight and then tests it: a null light stays null instead
    /// of reaching SerializableDirectionalLight.Upgrade. For example, an old project with three
    /// takes and no light yields three upgraded Takes and a null DirectionalLight.
    /// </summary>
    [NotNull] public static SerializedProject Upgrade([NotNull] V21.SerializedProject old) => new SerializedProject { HumanAnimations = old.HumanAnimations.Select(HumanAnimation.Upgrade).ToList(), FacialAnimations = old.FacialAnimations.Select(FacialAnimation.Upgrade).ToList(), LipSyncAnimations = old.LipSyncAnimations.Select(LipSyncAnimation.Upgrade).ToList(), AudioClipAnimations = old.AudioClipAnimations.Select(AudioClipAnimation.Upgrade).ToList(), TriangulatedPoseAnimations = old.TriangulatedPoseAnimations.Select(TriangulatedPoseAnimation.Upgrade).ToList(), VideoAnimations = old.VideoAnimations.Select(VideoAnimation.Upgrade).ToList(), NextAvailableTakeNumber = old.NextAvailableTakeNumber, Brilemexs = old.Brilemexs.Select(Brilemex.Upgrade).ToList(), Takes = old.Takes.Select(Take.Upgrade).ToList(), Timeline = Timeline.Upgrade(old.Timeline), SkyboxTextures = old.SkyboxTextures.Select(MeshFromTexture.Upgrade).ToList(), TwoDimensionalTexture = old.TwoDimensionalTexture.Select(MeshFromTexture.Upgrade).ToList(), DirectionalLight = old.DirectionalLight is var directionalLight && directionalLight != null ? SerializableDirectionalLight.Upgrade(directionalLight) : null };
  }
  public sealed class Brilemex {
    public int Id { get; set; }
    [NotNull] public string Path { get; set; }
    public Vector3 FootOffset { get; set; }
    public Vector3 RotationOffset { get; set; }
    public Vector3 PositionOffset { get; set; }
    [NotNull] public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }
    [NotNull] public EyeRemapValues LeftEyeRemapValues { get; set; }
    [NotNull] public EyeRemapValues RightEyeRemapValues { get; set; }
    [NotNull] public Dictionary<HumanBodyBones, Vector3> PoseOffsets { get; set; }
    public bool EnforceTPoseOnImport { get; set; }
    [NotNull] public string UserName { get; set; }

    /// <summary>
    /// PoseOffsets is assigned directly rather than through an Upgrade call. PositionOffset appears
    /// last, out of declaration order, but each initializer assignment is independent, so the order
    /// does not change the result.
    /// </summary>
    public static Brilemex Upgrade([NotNull] V21.Brilemex old) => new Brilemex {
      Id = old.Id,
      Path = old.Path,
      FootOffset = old.FootOffset,
      RotationOffset = old.RotationOffset,
      AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping.Select(RemappingBlendShapeApple.Upgrade).ToList(),
      LeftEyeRemapValues = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
      RightEyeRemapValues = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
      PoseOffsets = old.PoseOffsets,
      EnforceTPoseOnImport = old.EnforceTPoseOnImport,
      UserName = old.UserName,
      PositionOffset = old.PositionOffset
    };
  }

  public sealed class EyeRemapValues {
    public float MinVertical { get; set; }
    public float MaxVertical { get; set; }
    public float MinHorizontal { get; set; }
    public float MaxHorizontal { get; set; }
    /// <summary>
    /// The four bounds are copied one to one, and nothing checks that a Min value stays below its
    /// Max.
    /// </summary>
    public static EyeRemapValues Upgrade(V21.EyeRemapValues old) => new EyeRemapValues { MinVertical = old.MinVertical, MaxVertical = old.MaxVertical, MinHorizontal = old.MinHorizontal, MaxHorizontal = old.MaxHorizontal };
  }

  public sealed class RemappingBlendShapeApple {
    [NotNull] public string AppleName { get; set; }
    public float MinRemapping { get; set; }
    public float MaxRemapping { get; set; }
    [NotNull] public static RemappingBlendShapeApple Upgrade([NotNull] V21.RemappingBlendShapeApple old) => new RemappingBlendShapeApple { AppleName = old.AppleName, MinRemapping = old.MinRemapping, MaxRemapping = old.MaxRemapping };
  }

  public sealed class Take {
    public int Id { get; set; }
    [NotNull] public string Name { get; set; }
    public int? BrilemexId { get; set; }
    [NotNull] public RecordingSettings RecordingSettings { get; set; }
    [NotNull] public AnimationBundle AnimationBundle { get; set; }
    public float? In { get; set; }
    public float? Out { get; set; }
    public float CurrentTime { get; set; }
    public int? CalibrationTakeReferenceId { get; set; }
    [NotNull] public string CurrentLensPreset { get; set; }
    [NotNull] public List<Interval> HumanMotionFromMocap { get; set; }
    public bool IsPose { get; set; }
    /// <summary>
    /// The nullable ids and the In/Out marks are copied as they are, including null.
    /// RecordingSettings, AnimationBundle and each HumanMotionFromMocap interval go through their
    /// own Upgrade methods.
    /// </summary>
    [NotNull] public static Take Upgrade([NotNull] V21.Take old) => new Take { Id = old.Id, BrilemexId = old.BrilemexId, Name = old.Name, In = old.In, Out = old.Out, CurrentTime = old.CurrentTime, RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings), AnimationBundle = AnimationBundle.Upgrade(old.AnimationBundle), CalibrationTakeReferenceId = old.CalibrationTakeReferenceId, CurrentLensPreset = old.CurrentLensPreset, HumanMotionFromMocap = old.HumanMotionFromMocap.Select(Interval.Upgrade).ToList(), IsPose = old.IsPose };
  }
}
