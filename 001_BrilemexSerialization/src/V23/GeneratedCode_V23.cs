/*
 * Defines the V23 data types for a saved project, each with a static Upgrade that builds a fresh
 * instance from its V22 counterpart. The upgrades nest: Timeline upgrades each Track, each Track
 * upgrades each Clip, and each Clip upgrades its recording settings, its five filter lists and its
 * optional animation sample. MeshFromTexture upgrades its textures the same way, and
 * IntrinsicsCalibrationPreset upgrades its matrix and distortion coefficients. Most types copy
 * their fields one to one. ExtrinsicsMatrix is the exception: it transforms the data by swapping
 * the matrix's second and third columns. Optional references that are null in V22 stay null in
 * V23.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JetBrains.Annotations;
namespace Brilemex.Serialization.V23 {
  public sealed class RotationAnimation {
    [NotNull] public AnimationCurve X { get; set; }
    [NotNull] public AnimationCurve Y { get; set; }
    [NotNull] public AnimationCurve Z { get; set; }
    [NotNull] public AnimationCurve W { get; set; }
    /// <summary>
    /// The four curves are taken over as they are; they are not rebuilt.
    /// </summary>
    [NotNull] public static RotationAnimation Upgrade([NotNull] V22.RotationAnimation old) => new RotationAnimation { X = old.X, Y = old.Y, Z = old.Z, W = old.W };
  }
  public sealed class Timeline {
    [NotNull] public List<Track> Tracks { get; set; }
    public float CurrentTime { get; set; }
    public float? In { get; set; }
    public float? Out { get; set; }
    /// <summary>
    /// Upgrading the timeline starts the chain Track.Upgrade → Clip.Upgrade → filter upgrades. One
    /// call therefore converts every clip on every track. The play position and the optional In/Out
    /// marks are copied unchanged.
    /// </summary>
    [NotNull] public static Timeline Upgrade([NotNull] V22.Timeline old) => new Timeline { Tracks = old.Tracks.Select(Track.Upgrade).ToList(), CurrentTime = old.CurrentTime, In = old.In, Out = old.Out };
  }
  public sealed class Track {
    [NotNull] public string Name { get; set; }
    [NotNull] public List<Clip> Clips { get; set; }
    public bool Sampling { get; set; }
    public bool Locked { get; set; }
    public bool Visible { get; set; }
    public bool SamplingAudio { get; set; }
    public bool Expanded { get; set; }
    /// <summary>
    /// Only Clips needs conversion. The name and the five view/state flags copy straight across.
    /// </summary>
    [NotNull] public static Track Upgrade([NotNull] V22.Track old) => new Track { Name = old.Name, Clips = old.Clips.Select(Clip.Upgrade).ToList(), Sampling = old.Sampling, Locked = old.Locked, Visible = old.Visible, SamplingAudio = old.SamplingAudio, Expanded = old.Expanded };
  }
  public sealed class Clip {
    public int Id { get; set; }
    [NotNull] public string Name { get; set; }
    public float CroppedStart { get; set; }
    public float CroppedEnd { get; set; }
    [NotNull] public RecordingSettings RecordingSettings { get; set; }
    [NotNull] public List<KeyframeReductionFilter> KeyframeReductionFilters { get; set; }
    [NotNull] public List<LipSyncFilter> LipSyncFilters { get; set; }
    [NotNull] public List<MedianFilter> MedianFilters { get; set; }
    [NotNull] public List<OneEuroFilter> OneEuroFilters { get; set; }
    [NotNull] public List<RemoveFootSlidingFilter> RemoveFootSlidingFilters { get; set; }
    public int TakeReferenceId { get; set; }
    [CanBeNull] public AnimationBundle AnimationBundleSample { get; set; }
    public int? BrilemexId { get; set; }
    public float Begin { get; set; }
    [NotNull] public List<int> GroupIds { get; set; }
    public bool IsPose { get; set; }
    /// <summary>
    /// Each filter kind keeps its own list, and each list is upgraded element by element, so order
    /// and count are preserved per kind. AnimationBundleSample is optional and is only passed to
    /// AnimationBundle.Upgrade when it is present. GroupIds is assigned directly, without
    /// conversion.
    /// </summary>
    [NotNull] public static Clip Upgrade([NotNull] V22.Clip old) => new Clip { Id = old.Id, Name = old.Name, CroppedStart = old.CroppedStart, CroppedEnd = old.CroppedEnd, RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings), KeyframeReductionFilters = old.KeyframeReductionFilters.Select(KeyframeReductionFilter.Upgrade).ToList(), LipSyncFilters = old.LipSyncFilters.Select(LipSyncFilter.Upgrade).ToList(), MedianFilters = old.MedianFilters.Select(MedianFilter.Upgrade).ToList(), OneEuroFilters = old.OneEuroFilters.Select(OneEuroFilter.Upgrade).ToList(), RemoveFootSlidingFilters = old.RemoveFootSlidingFilters.Select(RemoveFootSlidingFilter.Upgrade).ToList(), TakeReferenceId = old.TakeReferenceId, AnimationBundleSample = old.AnimationBundleSample != null ? AnimationBundle.Upgrade(old.AnimationBundleSample) : null, BrilemexId = old.BrilemexId, Begin = old.Begin, GroupIds = old.GroupIds, IsPose = old.IsPose };
  }
  public sealed class KeyframeReductionFilter {
    public float ReductionAmount { get; set; }
    [NotNull] public static KeyframeReductionFilter Upgrade([NotNull] V22.KeyframeReductionFilter old) => new KeyframeReductionFilter { ReductionAmount = old.ReductionAmount };
  }
  public sealed class LipSyncFilter {
    /// <summary>
    /// The type has no fields, so the old instance is ignored and an empty one is returned.
    /// </summary>
    [NotNull] public static LipSyncFilter Upgrade([NotNull] V22.LipSyncFilter old) => new LipSyncFilter();
  }
  public sealed class MedianFilter {
    public uint WindowSize { get; set; }
    [NotNull] public static MedianFilter Upgrade([NotNull] V22.MedianFilter old) => new MedianFilter { WindowSize = old.WindowSize };
  }
  public sealed class OneEuroFilter {
    public BodyPart BodyPart { get; set; }
    public float Frequency { get; set; }
    public float MinimumCutoffFrequency { get; set; }
    public float Beta { get; set; }
    public float CutoffForDerivative { get; set; }
    /// <summary>
    /// The enum cast maps by numeric value, not by member name. For example, an old BodyPart whose
    /// underlying value is 2 becomes whichever V23 BodyPart member has value 2.
    /// </summary>
    [NotNull] public static OneEuroFilter Upgrade([NotNull] V22.OneEuroFilter old) => new OneEuroFilter { BodyPart = (BodyPart)old.BodyPart, Frequency = old.Frequency, MinimumCutoffFrequency = old.MinimumCutoffFrequency, Beta = old.Beta, CutoffForDerivative = old.CutoffForDerivative };
  }
  public sealed class RemoveFootSlidingFilter {
    public float Threshold { get; set; }
    public float Offset { get; set; }
    [NotNull] public static RemoveFootSlidingFilter Upgrade([NotNull] V22.RemoveFootSlidingFilter old) => new RemoveFootSlidingFilter { Threshold = old.Threshold, Offset = old.Offset };
  }
  public sealed class IntrinsicsCalibrationPreset {
    [NotNull] public IntrinsicMatrix IntrinsicMatrix { get; set; }
    [NotNull] public DistortionCoefficients DistortionCoefficients { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
    [NotNull] public string PresetName { get; set; }
    public bool IsBuildInPreset { get; set; }
    /// <summary>
    /// The V22 source property and type carry the name IntrinsicsMatrix, while the V23 ones are
    /// IntrinsicMatrix. That is why this reads old.IntrinsicsMatrix and passes it to
    /// IntrinsicMatrix.Upgrade.
    /// </summary>
    [NotNull] public static IntrinsicsCalibrationPreset Upgrade([NotNull] V22.IntrinsicsCalibrationPreset old) => new IntrinsicsCalibrationPreset { IntrinsicMatrix = IntrinsicMatrix.Upgrade(old.IntrinsicsMatrix), DistortionCoefficients = DistortionCoefficients.Upgrade(old.DistortionCoefficients), Width = old.Width, Height = old.Height, PresetName = old.PresetName, IsBuildInPreset = old.IsBuildInPreset };
  }
  public sealed class DistortionCoefficients {
    public double K1 { get; set; }
    public double K2 { get; set; }
    public double P1 { get; set; }
    public double P2 { get; set; }
    public double K3 { get; set; }
    [NotNull] public static DistortionCoefficients Upgrade([NotNull] V22.DistortionCoefficients old) => new DistortionCoefficients { K1 = old.K1, K2 = old.K2, P1 = old.P1, P2 = old.P2, K3 = old.K3 };
  }
  /// <summary>
  /// Three rows by four columns of doubles. Unlike the extrinsics, the upgrade copies every entry
  /// in place with no axis change.
  /// </summary>
  public sealed class IntrinsicMatrix {
    public double M00 { get; set; }
    public double M01 { get; set; }
    public double M02 { get; set; }
    public double M03 { get; set; }
    public double M10 { get; set; }
    public double M11 { get; set; }
    public double M12 { get; set; }
    public double M13 { get; set; }
    public double M20 { get; set; }
    public double M21 { get; set; }
    public double M22 { get; set; }
    public double M23 { get; set; }
    [NotNull] public static IntrinsicMatrix Upgrade([NotNull] V22.IntrinsicsMatrix old) => new IntrinsicMatrix { M00 = old.M00, M01 = old.M01, M02 = old.M02, M03 = old.M03, M10 = old.M10, M11 = old.M11, M12 = old.M12, M13 = old.M13, M20 = old.M20, M21 = old.M21, M22 = old.M22, M23 = old.M23 };
  }
  public sealed class ExtrinsicsMatrix {
    public double M00 { get; set; }
    public double M01 { get; set; }
    public double M02 { get; set; }
    public double M03 { get; set; }
    public double M10 { get; set; }
    public double M11 { get; set; }
    public double M12 { get; set; }
    public double M13 { get; set; }
    public double M20 { get; set; }
    public double M21 { get; set; }
    public double M22 { get; set; }
    public double M23 { get; set; }
    public double M30 { get; set; }
    public double M31 { get; set; }
    public double M32 { get; set; }
    public double M33 { get; set; }
    [NotNull] public static ExtrinsicsMatrix Upgrade([NotNull] V22.ExtrinsicsMatrix old) {
      // Unity's Matrix4x4 constructor takes columns, so each Vector4 lists one column (M0c, M1c,
      // M2c, M3c). This makes originalMatrix.mRC equal old.MRC. The casts to float drop the extra
      // double precision before any math happens.
      var originalMatrix = new Matrix4x4(
        new Vector4((float) old.M00, (float) old.M10, (float) old.M20, (float) old.M30),
        new Vector4((float) old.M01, (float) old.M11, (float) old.M21, (float) old.M31),
        new Vector4((float) old.M02, (float) old.M12, (float) old.M22, (float) old.M32),
        new Vector4((float) old.M03, (float) old.M13, (float) old.M23, (float) old.M33));
      // A permutation matrix with columns (1,0,0,0), (0,0,1,0), (0,1,0,0) and (0,0,0,1). It
      // exchanges the Y and Z axes, and its determinant is −1.
      var rotationMatrix = new Matrix4x4(
        new Vector4(1f, 0f, 0f, 0f),
        new Vector4(0f, 0f, 1f, 0f),
        new Vector4(0f, 1f, 0f, 0f),
        new Vector4(0f, 0f, 0f, 1f));

      // Multiplying on the right by the permutation swaps columns 1 and 2 of the original, while
      // columns 0 and 3 stay put, including M03, M13 and M23. For example, an old row 0 of (1,
      // 0.5, 0.8, 3) becomes (1, 0.8, 0.5, 3).
      var newMatrix = originalMatrix * rotationMatrix;
      // Every entry is widened back to double, so the stored values keep only float precision
      // after this upgrade.
      return new ExtrinsicsMatrix { M00 = newMatrix.m00, M01 = newMatrix.m01, M02 = newMatrix.m02, M03 = newMatrix.m03, M10 = newMatrix.m10, M11 = newMatrix.m11, M12 = newMatrix.m12, M13 = newMatrix.m13, M20 = newMatrix.m20, M21 = newMatrix.m21, M22 = newMatrix.m22, M23 = newMatrix.m23, M30 = newMatrix.m30, M31 = newMatrix.m31, M32 = newMatrix.m32, M33 = newMatrix.m33 };
    }
  }
  public sealed class SerializableTexture2D {
    public int Width { get; set; }
    public int Height { get; set; }
    [NotNull] public byte[] Bytes { get; set; }
    /// <summary>
    /// Bytes is assigned as-is. Width and Height are copied without being checked against the byte
    /// count.
    /// </summary>
    [NotNull] public static SerializableTexture2D Upgrade([NotNull] V22.SerializableTexture2D old) => new SerializableTexture2D { Width = old.Width, Height = old.Height, Bytes = old.Bytes };
  }
  public sealed class MeshFromTexture {
    [NotNull] public SerializableTexture2D Texture2D { get; set; }
    [CanBeNull] public SerializableTexture2D Texture2DDepth { get; set; }
    public Vector3 Position { get; set; }
    public Quaternion Rotation { get; set; }
    public Vector3 Scale { get; set; }
    public float DepthFactor { get; set; }
    /// <summary>
    /// Texture2D is always upgraded. Texture2DDepth is optional and stays null when the old one is
    /// null.
    /// </summary>
    [NotNull] public static MeshFromTexture Upgrade([NotNull] V22.MeshFromTexture old) => new MeshFromTexture { Texture2D = SerializableTexture2D.Upgrade(old.Texture2D), Texture2DDepth = old.Texture2DDepth != null ? SerializableTexture2D.Upgrade(old.Texture2DDepth) : null, Position = old.Position, Rotation = old.Rotation, Scale = old.Scale, DepthFactor = old.DepthFactor };
  }
  public sealed class SerializableDirectionalLight {
    public bool Active { get; set; }
    public Vector3 Position { get; set; }
    public Quaternion Rotation { get; set; }
    public Vector3 Scale { get; set; }
    /// <summary>
    /// All four light fields carry over unchanged, including whether the light is active.
    /// </summary>
    [NotNull] public static SerializableDirectionalLight Upgrade([NotNull] V22.SerializableDirectionalLight old) => new SerializableDirectionalLight { Active = old.Active, Position = old.Position, Rotation = old.Rotation, Scale = old.Scale };
  }
}
