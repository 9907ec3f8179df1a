/*
 * Rebuilds a SerializedProject from a tagless binary stream, read strictly in sequence through one
 * BinaryReader. ReadProjectV16 walks the top-level sections and hands nested structures to small
 * helpers, which all end in ReadV16Curve for every animation curve. Each helper consumes exactly
 * the bytes of its structure and leaves the reader at the next field, so the helpers must be
 * called in the same order the writer produced them. The only shared state is the copyKeyframes
 * flag. It is decided once from the runtime Keyframe size and passed down to every curve read,
 * while array sizes taken from the stream go through ReadV16Count first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using UnityEngine;
using Brilemex.Serialization.V16;
using SerializedBrilemex = Brilemex.Serialization.V16.Brilemex;

namespace Brilemex {
  public static partial class ProjectDeserializer {
    /// <summary>
    /// Bytes per keyframe in the stream: six 32-bit floats (time, value, in and out tangent, in and
    /// out weight) plus a 32-bit weighted mode, so 7 × 4 = 28. It is also the size the in-memory
    /// Keyframe must have for the raw copy path.
    /// </summary>
    private const int PackedKeyframeSize = 28;

    /// <summary>
    /// Reads the sections in a fixed order: human, facial, lip-sync, audio, transform, triangulated
    /// and video animations, the next take number, brilemexs, takes, then the timeline. Every
    /// field order below must match the writer exactly. The format has no tags, so a single misread
    /// shifts every field after it.
    /// </summary>
    private static SerializedProject ReadProjectV16(BinaryReader reader) {
      // Unsafe.SizeOf gives the managed layout size of Keyframe on this runtime, which decides
      // whether stream bytes can be copied directly into Keyframe arrays.
      int keyframeSize = Unsafe.SizeOf<Keyframe>();
      // The warning is logged only outside the editor; in the editor a size mismatch falls back to
      // the per-field path without any message.
      if (!Application.isEditor && keyframeSize != PackedKeyframeSize) {
        Debug.LogWarning(string.Format("Keyframe size is {0} bytes, expected 28 bytes. This will affect serialization speed.", keyframeSize));
      }
      // When true, every curve in the project is read with one bulk copy; when false, each
      // keyframe is rebuilt field by field. Both paths consume the same 28 bytes per key.
      bool copyKeyframes = keyframeSize == PackedKeyframeSize;
      var project = new SerializedProject();

      // Top-level section counts are plain 64-bit values; these lists grow as elements are read
      // rather than being allocated from the count up front.
      ulong humanCount = reader.ReadUInt64();
      var humanAnimations = new List<HumanAnimation>();
      for (ulong i = 0ul; i < humanCount; i++) {
        var human = new HumanAnimation();
        human.Id = reader.ReadInt32();
        // The muscle array is allocated from this count before any curve is read, so it goes
        // through ReadV16Count, which here only assumes one byte per muscle.
        ulong muscleCount = ReadV16Count(reader, 1);
        var muscles = new AnimationCurve[muscleCount];
        for (ulong m = 0ul; m < muscleCount; m++) {
          muscles[m] = ReadV16Curve(reader, copyKeyframes);
        }
        human.Muscles = muscles;
        // Five poses follow the muscles in this order; each pose is seven curves: position X, Y,
        // Z, then rotation X, Y, Z, W.
        human.Body = ReadV16Pose(reader, copyKeyframes);
        human.LeftFoot = ReadV16Pose(reader, copyKeyframes);
        human.RightFoot = ReadV16Pose(reader, copyKeyframes);
        human.LeftHand = ReadV16Pose(reader, copyKeyframes);
        human.RightHand = ReadV16Pose(reader, copyKeyframes);
        humanAnimations.Add(human);
      }
      project.HumanAnimations = humanAnimations;

      ulong facialCount = reader.ReadUInt64();
      var facialAnimations = new List<FacialAnimation>();
      for (ulong i = 0ul; i < facialCount; i++) {
        var facial = new FacialAnimation();
        // Facial entries store Duration before the blend shapes, while lip-sync entries store it
        // after them.
        facial.Id = reader.ReadInt32();
        facial.Duration = reader.ReadSingle();
        facial.BlendShapes = ReadBlendShapes(reader, copyKeyframes);
        facial.HeadPose = ReadV16Pose(reader, copyKeyframes);
        facial.CameraPose = ReadV16Pose(reader, copyKeyframes);
        facial.LeftEye = ReadV16Rotation(reader, copyKeyframes);
        facial.RightEye = ReadV16Rotation(reader, copyKeyframes);
        facialAnimations.Add(facial);
      }
      project.FacialAnimations = facialAnimations;

      ulong lipSyncCount = reader.ReadUInt64();
      var lipSyncAnimations = new List<LipSyncAnimation>();
      for (ulong i = 0ul; i < lipSyncCount; i++) {
        var lipSync = new LipSyncAnimation();
        lipSync.Id = reader.ReadInt32();
        // Blend shapes come before Duration here; swapping the two reads would misalign everything
        // that follows.
        lipSync.BlendShapes = ReadBlendShapes(reader, copyKeyframes);
        lipSync.Duration = reader.ReadSingle();
        lipSyncAnimations.Add(lipSync);
      }
      project.LipSyncAnimations = lipSyncAnimations;

      ulong audioCount = reader.ReadUInt64();
      var audioClipAnimations = new List<AudioClipAnimation>();
      for (ulong i = 0ul; i < audioCount; i++) {
        var audio = new AudioClipAnimation { Id = reader.ReadInt32() };
        // BinaryReader.ReadString expects a 7-bit-encoded length prefix followed by UTF-8 bytes.
        string clipName = reader.ReadString();
        int channels = reader.ReadInt32();
        int frequency = reader.ReadInt32();
        // Samples are 32-bit floats, so the count is bounded by the remaining bytes divided by 4.
        ulong sampleCount = ReadV16Count(reader, 4);
        var samples = new float[sampleCount];
        // On a seekable stream ReadV16Count already capped the count at remaining bytes / 4, so
        // the product fits in an int; otherwise checked raises OverflowException if it does not.
        int sampleByteCount = checked((int)(sampleCount * 4ul));
        Buffer.BlockCopy(reader.ReadBytes(sampleByteCount), 0, samples, 0, sampleByteCount);
        // AudioClip.Create takes frames per channel, so the interleaved sample count is divided by
        // channels: 96000 samples with 2 channels give a 48000-frame clip.
        audio.AudioClip = AudioClip.Create(clipName, samples.Length / channels, channels, frequency, false);
        // SetData writes the interleaved samples starting at frame 0 of the new clip.
        audio.AudioClip.SetData(samples, 0);
        audioClipAnimations.Add(audio);
      }
      project.AudioClipAnimations = audioClipAnimations;

      ulong transformCount = reader.ReadUInt64();
      var transformAnimations = new List<TransformAnimation>();
      for (ulong i = 0ul; i < transformCount; i++) {
        var transform = new TransformAnimation();
        transform.Id = reader.ReadInt32();
        transform.PoseAnimation = ReadV16Pose(reader, copyKeyframes);
        transformAnimations.Add(transform);
      }
      project.TransformAnimations = transformAnimations;

      ulong triangulatedCount = reader.ReadUInt64();
      var triangulatedPoseAnimations = new List<TriangulatedPoseAnimation>();
      for (ulong i = 0ul; i < triangulatedCount; i++) {
        var triangulated = new TriangulatedPoseAnimation();
        triangulated.Id = reader.ReadInt32();
        // Each triangulated entry holds an array of position animations of three curves each,
        // sized from this bounded count.
        ulong positionCount = ReadV16Count(reader, 1);
        var positions = new PositionAnimation[positionCount];
        for (ulong p = 0ul; p < positionCount; p++) {
          positions[p] = ReadV16Position(reader, copyKeyframes);
        }
        triangulated.PositionAnimations = positions;
        triangulatedPoseAnimations.Add(triangulated);
      }
      project.TriangulatedPoseAnimations = triangulatedPoseAnimations;

      ulong videoCount = reader.ReadUInt64();
      var videoAnimations = new List<VideoAnimation>();
      for (ulong i = 0ul; i < videoCount; i++) {
        var video = new VideoAnimation();
        video.Id = reader.ReadInt32();
        video.Path = reader.ReadString();
        video.Duration = reader.ReadSingle();
        video.Width = reader.ReadInt32();
        video.Height = reader.ReadInt32();
        video.FrameRate = reader.ReadSingle();
        video.SyncOffset = reader.ReadSingle();
        video.Muted = reader.ReadBoolean();
        video.ResolutionIndex = reader.ReadInt32();
        // A presence flag precedes the optional intrinsics preset; false means no preset bytes
        // follow and the field stays null.
        if (reader.ReadBoolean()) {
          var preset = new IntrinsicsCalibrationPreset();
          var intrinsics = new IntrinsicsMatrix();
          // Intrinsics are a 3×4 matrix read row by row as 12 doubles, followed by five distortion
          // coefficients in K1, K2, P1, P2, K3 order, then size, name and the built-in flag.
          intrinsics.M00 = reader.ReadDouble();
          intrinsics.M01 = reader.ReadDouble();
          intrinsics.M02 = reader.ReadDouble();
          intrinsics.M03 = reader.ReadDouble();
          intrinsics.M10 = reader.ReadDouble();
          intrinsics.M11 = reader.ReadDouble();
          intrinsics.M12 = reader.ReadDouble();
          intrinsics.M13 = reader.ReadDouble();
          intrinsics.M20 = reader.ReadDouble();
          intrinsics.M21 = reader.ReadDouble();
          intrinsics.M22 = reader.ReadDouble();
          intrinsics.M23 = reader.ReadDouble();
          preset.IntrinsicsMatrix = intrinsics;
          var distortion = new DistortionCoefficients();
          distortion.K1 = reader.ReadDouble();
          distortion.K2 = reader.ReadDouble();
          distortion.P1 = reader.ReadDouble();
          distortion.P2 = reader.ReadDouble();
          distortion.K3 = reader.ReadDouble();
          preset.DistortionCoefficients = distortion;
          preset.Width = reader.ReadInt32();
          preset.Height = reader.ReadInt32();
          preset.PresetName = reader.ReadString();
          preset.IsBuildInPreset = reader.ReadBoolean();
          video.IntrinsicsCalibrationPreset = preset;
        } else {
          video.IntrinsicsCalibrationPreset = null;
        }
        // Unlike the intrinsics, the extrinsics have no presence flag and are a full 4×4 matrix of
        // 16 doubles read row by row.
        var extrinsics = new ExtrinsicsMatrix();
        extrinsics.M00 = reader.ReadDouble();
        extrinsics.M01 = reader.ReadDouble();
        extrinsics.M02 = reader.ReadDouble();
        extrinsics.M03 = reader.ReadDouble();
        extrinsics.M10 = reader.ReadDouble();
        extrinsics.M11 = reader.ReadDouble();
        extrinsics.M12 = reader.ReadDouble();
        extrinsics.M13 = reader.ReadDouble();
        extrinsics.M20 = reader.ReadDouble();
        extrinsics.M21 = reader.ReadDouble();
        extrinsics.M22 = reader.ReadDouble();
        extrinsics.M23 = reader.ReadDouble();
        extrinsics.M30 = reader.ReadDouble();
        extrinsics.M31 = reader.ReadDouble();
        extrinsics.M32 = reader.ReadDouble();
        extrinsics.M33 = reader.ReadDouble();
        video.ExtrinsicsMatrix = extrinsics;
        // Mocap is optional behind its own flag; each landmark is four curves: X, Y, Z and
        // Visibility.
        if (reader.ReadBoolean()) {
          var mocap = new EstimatedPoseAnimation();
          ulong landmarkCount = ReadV16Count(reader, 1);
          var landmarks = new LandmarkAnimation[landmarkCount];
          for (ulong l = 0ul; l < landmarkCount; l++) {
            var landmark = new LandmarkAnimation();
            landmark.X = ReadV16Curve(reader, copyKeyframes);
            landmark.Y = ReadV16Curve(reader, copyKeyframes);
            landmark.Z = ReadV16Curve(reader, copyKeyframes);
            landmark.Visibility = ReadV16Curve(reader, copyKeyframes);
            landmarks[l] = landmark;
          }
          mocap.LandmarksAnimation = landmarks;
          video.Mocap = mocap;
        } else {
          video.Mocap = null;
        }
        // Rotation and the two flip flags close each video entry; the take number that follows
        // depends on them being consumed.
        video.Rotation = reader.ReadInt32();
        video.FlippedX = reader.ReadBoolean();
        video.FlippedY = reader.ReadBoolean();
        videoAnimations.Add(video);
      }
      project.VideoAnimations = videoAnimations;
      // This field sits between the video and brilemex sections and must be read at exactly this
      // position.
      project.NextAvailableTakeNumber = reader.ReadInt32();

      ulong brilemexCount = reader.ReadUInt64();
      var brilemexs = new List<SerializedBrilemex>();
      for (ulong i = 0ul; i < brilemexCount; i++) {
        var brilemex = new SerializedBrilemex();
        brilemex.Id = reader.ReadInt32();
        brilemex.Path = reader.ReadString();
        // Vector3 and Quaternion are filled component by component in x, y, z (then w) order to
        // match the stream; the quaternion is kept as stored, without normalizing.
        var footOffset = default(Vector3);
        footOffset.x = reader.ReadSingle();
        footOffset.y = reader.ReadSingle();
        footOffset.z = reader.ReadSingle();
        brilemex.FootOffset = footOffset;
        var rotationOffset = default(Quaternion);
        rotationOffset.x = reader.ReadSingle();
        rotationOffset.y = reader.ReadSingle();
        rotationOffset.z = reader.ReadSingle();
        rotationOffset.w = reader.ReadSingle();
        brilemex.RotationOffset = rotationOffset;
        ulong remappingCount = reader.ReadUInt64();
        var remappings = new List<RemappingBlendShapeApple>();
        for (ulong r = 0ul; r < remappingCount; r++) {
          // Object initializers run in written order, so each entry reads the name string, then
          // the minimum, then the maximum float.
          remappings.Add(new RemappingBlendShapeApple { AppleName = reader.ReadString(), MinRemapping = reader.ReadSingle(), MaxRemapping = reader.ReadSingle() });
        }
        brilemex.AppleNameToBlendShapeRemapping = remappings;
        brilemex.LeftEyeRemapValues = ReadV16EyeRemapValues(reader);
        brilemex.RightEyeRemapValues = ReadV16EyeRemapValues(reader);
        ulong poseOffsetCount = reader.ReadUInt64();
        var poseOffsets = new Dictionary<HumanBodyBones, Vector3>();
        for (ulong p = 0ul; p < poseOffsetCount; p++) {
          // The bone is stored as the int value of HumanBodyBones and cast with no range check.
          var bone = (HumanBodyBones)reader.ReadInt32();
          var offset = new Vector3 { x = reader.ReadSingle(), y = reader.ReadSingle(), z = reader.ReadSingle() };
          // Dictionary.Add throws ArgumentException if the same bone appears twice within one
          // brilemex.
          poseOffsets.Add(bone, offset);
        }
        brilemex.PoseOffsets = poseOffsets;
        brilemex.EnforceTPoseOnImport = reader.ReadBoolean();
        brilemex.UserName = reader.ReadString();
        brilemexs.Add(brilemex);
      }
      project.Brilemexs = brilemexs;

      ulong takeCount = reader.ReadUInt64();
      var takes = new List<Take>();
      for (ulong i = 0ul; i < takeCount; i++) {
        var take = new Take();
        take.Id = reader.ReadInt32();
        take.Name = reader.ReadString();
        // Nullable ints use a leading bool flag followed by the value only when the flag is true.
        take.BrilemexId = ReadV16NullableInt(reader);
        take.RecordingSettings = ReadV16RecordingSettings(reader);
        // A take's bundle is always present, whereas a clip's bundle sample is preceded by a
        // presence flag.
        take.AnimationBundle = ReadV16AnimationBundle(reader);
        take.In = ReadNullableFloat(reader);
        take.Out = ReadNullableFloat(reader);
        take.CurrentTime = reader.ReadSingle();
        // The video animation type is an optional int-backed enum behind a presence flag, read
        // inline rather than through a helper.
        if (reader.ReadBoolean()) {
          take.TakeVideoAnimationType = (TakeVideoAnimationType)reader.ReadInt32();
        } else {
          take.TakeVideoAnimationType = null;
        }
        take.CalibrationTakeReferenceId = ReadV16NullableInt(reader);
        take.CurrentLensPreset = reader.ReadString();
        ulong intervalCount = reader.ReadUInt64();
        var intervals = new List<Interval>();
        for (ulong n = 0ul; n < intervalCount; n++) {
          // Initializer order makes Start read before End for each interval.
          intervals.Add(new Interval { Start = reader.ReadSingle(), End = reader.ReadSingle() });
        }
        take.HumanMotionFromMocap = intervals;
        take.IsPose = reader.ReadBoolean();
        takes.Add(take);
      }
      project.Takes = takes;

      // The timeline has no count of its own. It is the final section: tracks first, then the
      // current time and the optional in and out points.
      var timeline = new Timeline();
      ulong trackCount = reader.ReadUInt64();
      var tracks = new List<Track>();
      for (ulong i = 0ul; i < trackCount; i++) {
        var track = new Track();
        track.Name = reader.ReadString();
        ulong clipCount = reader.ReadUInt64();
        var clips = new List<Clip>();
        for (ulong c = 0ul; c < clipCount; c++) {
          clips.Add(ReadV16Clip(reader));
        }
        track.Clips = clips;
        track.Sampling = reader.ReadBoolean();
        track.Locked = reader.ReadBoolean();
        track.Visible = reader.ReadBoolean();
        tracks.Add(track);
      }
      timeline.Tracks = tracks;
      timeline.CurrentTime = reader.ReadSingle();
      timeline.In = ReadNullableFloat(reader);
      timeline.Out = ReadNullableFloat(reader);
      project.Timeline = timeline;
      return project;
    }

    /// <summary>
    /// Reads one timeline clip: identity and crop, recording settings, five filter lists in fixed
    /// order, then the take reference, optional bundle sample, brilemex id, begin time, groups and
    /// pose flag.
    /// </summary>
    private static Clip ReadV16Clip(BinaryReader reader) {
      var clip = new Clip();
      clip.Id = reader.ReadInt32();
      clip.Name = reader.ReadString();
      clip.CroppedStart = reader.ReadSingle();
      clip.CroppedEnd = reader.ReadSingle();
      clip.RecordingSettings = ReadV16RecordingSettings(reader);

      ulong reductionCount = reader.ReadUInt64();
      var reductionFilters = new List<KeyframeReductionFilter>();
      for (ulong i = 0ul; i < reductionCount; i++) {
        reductionFilters.Add(new KeyframeReductionFilter { ReductionAmount = reader.ReadSingle() });
      }
      clip.KeyframeReductionFilters = reductionFilters;

      ulong lipSyncCount = reader.ReadUInt64();
      var lipSyncFilters = new List<LipSyncFilter>();
      for (ulong i = 0ul; i < lipSyncCount; i++) {
        // Lip-sync filters carry no data in the stream; only their count is stored, so that many
        // default filters are created.
        lipSyncFilters.Add(new LipSyncFilter());
      }
      clip.LipSyncFilters = lipSyncFilters;

      ulong medianCount = reader.ReadUInt64();
      var medianFilters = new List<MedianFilter>();
      for (ulong i = 0ul; i < medianCount; i++) {
        // WindowSize is stored as an unsigned 32-bit value.
        medianFilters.Add(new MedianFilter { WindowSize = reader.ReadUInt32() });
      }
      clip.MedianFilters = medianFilters;

      ulong oneEuroCount = reader.ReadUInt64();
      var oneEuroFilters = new List<OneEuroFilter>();
      for (ulong i = 0ul; i < oneEuroCount; i++) {
        // Initializer order fixes the read order: body part enum, frequency, minimum cutoff, beta,
        // derivative cutoff.
        oneEuroFilters.Add(new OneEuroFilter {
          BodyPart = (BodyPart)reader.ReadInt32(),
          Frequency = reader.ReadSingle(),
          MinimumCutoffFrequency = reader.ReadSingle(),
          Beta = reader.ReadSingle(),
          CutoffForDerivative = reader.ReadSingle()
        });
      }
      clip.OneEuroFilters = oneEuroFilters;

      ulong footSlidingCount = reader.ReadUInt64();
      var footSlidingFilters = new List<RemoveFootSlidingFilter>();
      for (ulong i = 0ul; i < footSlidingCount; i++) {
        footSlidingFilters.Add(new RemoveFootSlidingFilter { Threshold = reader.ReadSingle(), Offset = reader.ReadSingle() });
      }
      clip.RemoveFootSlidingFilters = footSlidingFilters;

      clip.TakeReferenceId = reader.ReadInt32();
      // Unlike in a take, the clip's bundle sample is optional and flag-prefixed.
      if (reader.ReadBoolean()) {
        clip.AnimationBundleSample = ReadV16AnimationBundle(reader);
      } else {
        clip.AnimationBundleSample = null;
      }
      clip.BrilemexId = ReadV16NullableInt(reader);
      clip.Begin = reader.ReadSingle();
      clip.GroupIds = ReadV16IntList(reader);
      clip.IsPose = reader.ReadBoolean();
      return clip;
    }

    /// <summary>
    /// Reads three feature flags, followed by a per-bone bool array stored as one byte per bone.
    /// </summary>
    private static RecordingSettings ReadV16RecordingSettings(BinaryReader reader) {
      var settings = new RecordingSettings();
      settings.Facial = reader.ReadBoolean();
      settings.LipSync = reader.ReadBoolean();
      settings.Audio = reader.ReadBoolean();
      ulong boneCount = ReadV16Count(reader, 1);
      var humanBones = new bool[boneCount];
      // Each byte becomes one bool; the int casts stay in range because ReadV16Count caps the
      // count at int.MaxValue.
      Buffer.BlockCopy(reader.ReadBytes((int)boneCount), 0, humanBones, 0, (int)boneCount);
      settings.HumanBones = humanBones;
      return settings;
    }

    /// <summary>
    /// Six optional animation ids, each flag-prefixed, then an unflagged int list of video ids.
    /// </summary>
    private static AnimationBundle ReadV16AnimationBundle(BinaryReader reader) {
      var bundle = new AnimationBundle();
      bundle.HumanAnimationId = ReadV16NullableInt(reader);
      bundle.FacialAnimationId = ReadV16NullableInt(reader);
      bundle.LipSyncAnimationId = ReadV16NullableInt(reader);
      bundle.AudioClipAnimationId = ReadV16NullableInt(reader);
      bundle.TransformAnimationId = ReadV16NullableInt(reader);
      bundle.TriangulatedPoseAnimationId = ReadV16NullableInt(reader);
      bundle.VideoAnimationIds = ReadV16IntList(reader);
      return bundle;
    }

    /// <summary>
    /// Reads vertical min and max, then horizontal min and max, four floats in all.
    /// </summary>
    private static EyeRemapValues ReadV16EyeRemapValues(BinaryReader reader) {
      var values = new EyeRemapValues();
      values.MinVertical = reader.ReadSingle();
      values.MaxVertical = reader.ReadSingle();
      values.MinHorizontal = reader.ReadSingle();
      values.MaxHorizontal = reader.ReadSingle();
      return values;
    }

    /// <summary>
    /// Reads a 64-bit element count and rejects it if the stream could not hold that many elements
    /// of at least elementSize bytes each. For example, with 100 bytes left and elementSize 28, the
    /// limit is 100 / 28 = 3, so a count of 4 throws InvalidDataException. Non-seekable streams are
    /// only capped at int.MaxValue, so the arrays sized from the result always have an int length.
    /// </summary>
    private static ulong ReadV16Count(BinaryReader reader, int elementSize) {
      ulong count = reader.ReadUInt64();
      Stream stream = reader.BaseStream;
      ulong limit = int.MaxValue;
      if (stream.CanSeek) {
        // Math.Max keeps a position past the end from giving a negative remainder before the
        // unsigned cast.
        limit = Math.Min(limit, (ulong)Math.Max(0L, stream.Length - stream.Position) / (ulong)elementSize);
      }
      if (count > limit) {
        throw new InvalidDataException(string.Format("Element count {0} exceeds the remaining data.", count));
      }
      return count;
    }

    /// <summary>
    /// This count is read raw, not through ReadV16Count; the list grows by one for each int read.
    /// </summary>
    private static List<int> ReadV16IntList(BinaryReader reader) {
      ulong count = reader.ReadUInt64();
      var values = new List<int>();
      for (ulong i = 0ul; i < count; i++) {
        values.Add(reader.ReadInt32());
      }
      return values;
    }

    /// <summary>
    /// When the flag byte is false, nothing more is read and the result is null.
    /// </summary>
    private static int? ReadV16NullableInt(BinaryReader reader) {
      if (reader.ReadBoolean()) {
        return reader.ReadInt32();
      }
      return null;
    }

    private static float? ReadNullableFloat(BinaryReader reader) {
      if (reader.ReadBoolean()) {
        return reader.ReadSingle();
      }
      return null;
    }

    /// <summary>
    /// Each blend shape is a name string followed by its curve; the list keeps stream order and
    /// does not reject repeated names.
    /// </summary>
    private static List<(string, AnimationCurve)> ReadBlendShapes(BinaryReader reader, bool copyKeyframes) {
      ulong count = reader.ReadUInt64();
      var blendShapes = new List<(string, AnimationCurve)>();
      for (ulong i = 0ul; i < count; i++) {
        string name = reader.ReadString();
        AnimationCurve curve = ReadV16Curve(reader, copyKeyframes);
        blendShapes.Add((name, curve));
      }
      return blendShapes;
    }

    /// <summary>
    /// Position curves come before rotation curves, giving seven curves per pose.
    /// </summary>
    private static PoseAnimation ReadV16Pose(BinaryReader reader, bool copyKeyframes) {
      var pose = new PoseAnimation();
      pose.Position = ReadV16Position(reader, copyKeyframes);
      pose.Rotation = ReadV16Rotation(reader, copyKeyframes);
      return pose;
    }

    private static PositionAnimation ReadV16Position(BinaryReader reader, bool copyKeyframes) {
      var position = new PositionAnimation();
      position.X = ReadV16Curve(reader, copyKeyframes);
      position.Y = ReadV16Curve(reader, copyKeyframes);
      position.Z = ReadV16Curve(reader, copyKeyframes);
      return position;
    }

    private static RotationAnimation ReadV16Rotation(BinaryReader reader, bool copyKeyframes) {
      var rotation = new RotationAnimation();
      rotation.X = ReadV16Curve(reader, copyKeyframes);
      rotation.Y = ReadV16Curve(reader, copyKeyframes);
      rotation.Z = ReadV16Curve(reader, copyKeyframes);
      rotation.W = ReadV16Curve(reader, copyKeyframes);
      return rotation;
    }

    /// <summary>
    /// Every curve is stored as a 64-bit key count, the keys, then the pre- and post-wrap modes as
    /// int-backed enums.
    /// </summary>
    private static unsafe AnimationCurve ReadV16Curve(BinaryReader reader, bool copyKeyframes) {
      var curve = new AnimationCurve();
      // The bulk path copies raw stream bytes straight into Keyframe memory. It relies on the
      // in-memory Keyframe size being exactly 28 bytes, which ReadProjectV16 checks before setting
      // copyKeyframes.
      if (copyKeyframes) {
        // On this path the runtime Keyframe size equals 28, so the bound matches the stream
        // layout.
        var keys = new Keyframe[ReadV16Count(reader, Unsafe.SizeOf<Keyframe>())];
        if (keys.Length > 0) {
          int byteCount = checked(keys.Length * Unsafe.SizeOf<Keyframe>());
          byte[] bytes = reader.ReadBytes(byteCount);
          // ReadBytes returns a shorter array at end of stream instead of throwing, so this check
          // turns a truncated curve into EndOfStreamException.
          if (bytes.Length != byteCount) {
            throw new EndOfStreamException();
          }
          // fixed pins the array so the garbage collector cannot move it while Marshal.Copy writes
          // through the raw pointer.
          fixed (void* pointer = keys) {
            Marshal.Copy(bytes, 0, new IntPtr(pointer), byteCount);
          }
        }
        curve.keys = keys;
      } else {
        // Field order here is the stream layout the bulk path also relies on: time, value,
        // inTangent, outTangent, weightedMode, inWeight, outWeight.
        ulong count = ReadV16Count(reader, PackedKeyframeSize);
        var keys = new Keyframe[count];
        for (ulong i = 0ul; i < count; i++) {
          var key = default(Keyframe);
          key.time = reader.ReadSingle();
          key.value = reader.ReadSingle();
          key.inTangent = reader.ReadSingle();
          key.outTangent = reader.ReadSingle();
          key.weightedMode = (WeightedMode)reader.ReadInt32();
          key.inWeight = reader.ReadSingle();
          key.outWeight = reader.ReadSingle();
          keys[i] = key;
        }
        curve.keys = keys;
      }
      // Wrap modes follow the keys on both paths, so an empty curve still takes 16 bytes: an
      // 8-byte zero count and two 4-byte wrap modes.
      curve.preWrapMode = (WrapMode)reader.ReadInt32();
      curve.postWrapMode = (WrapMode)reader.ReadInt32();
      return curve;
    }
  }
}
