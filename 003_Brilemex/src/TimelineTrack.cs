/*
 * A timeline track keeps an ordered list of runtime clips and a set of per-track flags (name,
 * lock, visibility, sampling and which salient regions are expanded), each flag held in a
 * StateCell. A track is built directly or by Import from a serialized track, and is written back
 * out with ToSerializable. Adding or removing a clip also sets or clears that clip's Track
 * back-reference. Sampling converts a frame to seconds with FrameRate, finds up to two clips
 * covering that time, and returns either one clip with its local time or a weighted blend of two
 * overlapping clips.
 */
namespace Brilemex {

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class TimelineTrack : IDisposable {

  public Timebase FrameRate { get; set; }

  public IReadOnlyList<RuntimeClip> Clips => clipList;

  public string Name {
    get => nameCell.Value;
    set => nameCell.Value = value;
  }

  public bool Locked {
    get => lockedCell.Value;
    set => lockedCell.Value = value;
  }

  public bool ReachTracksExpanded {
    get => reachTracksExpandedCell.Value;
    set => reachTracksExpandedCell.Value = value;
  }

  public bool SalientBodyExpanded {
    get => salientBodyExpandedCell.Value;
    set => salientBodyExpandedCell.Value = value;
  }

  public bool SalientFaceExpanded {
    get => salientFaceExpandedCell.Value;
    set => salientFaceExpandedCell.Value = value;
  }

  public bool SalientLeftHandExpanded {
    get => salientLeftHandExpandedCell.Value;
    set => salientLeftHandExpandedCell.Value = value;
  }

  public bool SalientRightHandExpanded {
    get => salientRightHandExpandedCell.Value;
    set => salientRightHandExpandedCell.Value = value;
  }

  public bool Sampling {
    get => samplingCell.Value;
    set => samplingCell.Value = value;
  }

  public bool SamplingAudio {
    get => samplingAudioCell.Value;
    set => samplingAudioCell.Value = value;
  }

  public bool Visible {
    get => visibleCell.Value;
    set => visibleCell.Value = value;
  }

  /// <summary>
  /// Each cell backs the public property of the same name. The two hand cells use "Fingers" in
  /// their strings, matching the constructor parameters rather than the property names.
  /// </summary>
  readonly StateCell<string> nameCell = new StateCell<string>(null, null, "Track.Name");
  readonly StateCell<bool> lockedCell = new StateCell<bool>(false, null, "Track.Locked");
  readonly StateCell<bool> reachTracksExpandedCell = new StateCell<bool>(false, null, "Track.ReachTracksExpanded");
  readonly StateCell<bool> salientBodyExpandedCell = new StateCell<bool>(false, null, "Track.SalientBodyExpanded");
  readonly StateCell<bool> salientFaceExpandedCell = new StateCell<bool>(false, null, "Track.SalientFaceExpanded");
  readonly StateCell<bool> salientLeftHandExpandedCell = new StateCell<bool>(false, null, "Track.SalientLeftFingersExpanded");
  readonly StateCell<bool> salientRightHandExpandedCell = new StateCell<bool>(false, null, "Track.SalientRightFingersExpanded");
  readonly StateCell<bool> samplingCell = new StateCell<bool>(false, null, "Track.Sampling");
  readonly StateCell<bool> samplingAudioCell = new StateCell<bool>(false, null, "Track.SamplingAudio");
  readonly StateCell<bool> visibleCell = new StateCell<bool>(false, null, "Track.Visible");
  /// <summary>
  /// This list is the only clip store. Clips, IsSpanFree, sampling, serialization and Dispose all
  /// read it.
  /// </summary>
  readonly TrackedList2<RuntimeClip> clipList = new TrackedList2<RuntimeClip>();

  /// <summary>
  /// Clips are added through AddClip, so each one's Track already points here. The flag arguments
  /// then overwrite the cells' initial values; sampling, visible and samplingAudio default to true
  /// here but false in the cells.
  /// </summary>
  public TimelineTrack(string name,
      Timebase frameRate,
      IReadOnlyList<RuntimeClip> clips = null,
      bool sampling = true,
      bool locked = false,
      bool visible = true,
      bool samplingAudio = true,
      bool reachTracksExpanded = false,
      bool salientBodyExpanded = false,
      bool salientFaceExpanded = false,
      bool salientLeftFingersExpanded = false,
      bool salientRightFingersExpanded = false) {
    Name = name;
    FrameRate = frameRate;
    if (clips != null) {
      foreach (var clip in clips) {
        AddClip(clip);
      }
    }
    Sampling = sampling;
    Locked = locked;
    Visible = visible;
    SamplingAudio = samplingAudio;
    ReachTracksExpanded = reachTracksExpanded;
    SalientBodyExpanded = salientBodyExpanded;
    SalientFaceExpanded = salientFaceExpanded;
    SalientLeftHandExpanded = salientLeftFingersExpanded;
    SalientRightHandExpanded = salientRightFingersExpanded;
  }

  /// <summary>
  /// Clip ids are looked up in context.Entries in serialized order, so the track keeps the file's
  /// clip order. The frame rate comes from the registry, not from the serialized track.
  /// </summary>
  public static TimelineTrack Import(Serialization.Track json, TrackRegistry context) {
    var clipEditors = json.Clips.Select(clip => context.Entries[clip.Id]).ToList();
    var track = new TimelineTrack(
        json.Name,
        context.Timing,
        clipEditors,
        json.Sampling,
        json.Locked,
        json.Visible,
        json.SamplingAudio,
        json.ReachTracksExpanded,
        json.SalientBodyExpanded,
        json.SalientFaceExpanded,
        json.SalientLeftHandExpanded,
        json.SalientRightHandExpanded);
    foreach (var clip in clipEditors) {
      clip.Track = track;
    }
    return track;
  }

  /// <summary>
  /// Nothing here checks for overlap with existing clips; IsSpanFree can be used for that first.
  /// </summary>
  public void AddClip(RuntimeClip clip) {
    clipList.Add(clip);
    clip.Track = this;
  }

  /// <summary>
  /// This only ever expands a region and never collapses one. Any value other than the four listed
  /// regions throws.
  /// </summary>
  public void SetSalientRegion(Serialization.SalientRegion region) {
    switch (region) {
      case Serialization.SalientRegion.Body: {
        SalientBodyExpanded = true;
        break;
      }
      case Serialization.SalientRegion.LeftFingers: {
        SalientLeftHandExpanded = true;
        break;
      }
      case Serialization.SalientRegion.RightFingers: {
        SalientRightHandExpanded = true;
        break;
      }
      case Serialization.SalientRegion.Face: {
        SalientFaceExpanded = true;
        break;
      }
      default: throw new ArgumentOutOfRangeException(nameof(region), region, null);
    }
  }

  /// <summary>
  /// Both spans are treated as half-open. For example, a clip with Begin 10 and EndFrame 20 leaves
  /// span 20..30 free, because 20 &gt; 20 fails, but it blocks span 15..25. A track with no clips
  /// always returns true.
  /// </summary>
  public bool IsSpanFree(int sampleMin, int sampleMax) {
    foreach (var clip in clipList) {
      if (clip.Begin < sampleMax && clip.EndFrame > sampleMin) {
        return false;
      }
    }
    return true;
  }

  /// <summary>
  /// The clip is detached but not disposed, so the caller now owns it.
  /// </summary>
  public void RemoveClip(RuntimeClip clip) {
    clipList.Remove(clip);
    clip.Track = null;
  }

  /// <summary>
  /// This uses the same region-to-flag mapping as SetSalientRegion.
  /// </summary>
  public bool IsRegionExpanded(Serialization.SalientRegion region) {
    switch (region) {
      case Serialization.SalientRegion.Body: return SalientBodyExpanded;
      case Serialization.SalientRegion.LeftFingers: return SalientLeftHandExpanded;
      case Serialization.SalientRegion.RightFingers: return SalientRightHandExpanded;
      case Serialization.SalientRegion.Face: return SalientFaceExpanded;
      default: throw new ArgumentOutOfRangeException(nameof(region), region, null);
    }
  }

  public ClipMix GetSampleAtFrame(int frame) {
    var time = FrameRate.FramesToSeconds(frame);
    return GetSampleAtTime(time);
  }

  /// <summary>
  /// Returns at most two clips covering the time. A clip covers BeginSeconds inclusive up to EndSeconds
  /// exclusive. Returns default when no clip covers the time.
  /// </summary>
  public ClipMix GetSampleAtTime(float time) {
    RuntimeClip before = null;
    RuntimeClip after = null;
    // The scan follows list order and stops at the second covering clip, so any third overlapping
    // clip is ignored. The earlier-starting clip of the two becomes before. For example, with A
    // covering [0,3) and B covering [2,5), time 2.5 gives before A and after B in either list
    // order. If the two begin at the same time, the first one found stays before.
    foreach (var clip in Clips) {
      if (time < clip.BeginSeconds || time >= clip.EndSeconds)
        continue;
      if (before == null) {
        before = clip;
      } else if (clip.BeginSeconds < before.BeginSeconds) {
        after = before;
        before = clip;
        break;
      } else {
        after = clip;
        break;
      }
    }
    if (before == null) {
      return default;
    }
    if (after == null) {
      return MixSingle(time, before);
    }
    return MixBlend(time, before, after);
  }

  /// <summary>
  /// FrameRate is not written here; Import takes it from the registry instead.
  /// </summary>
  public Serialization.Track ToSerializable(IdIndexer context) {
    return new Serialization.Track {
        Name = Name,
        Clips = Clips.Select((clip) => clip.ToClip(context)).ToList(),
        Sampling = Sampling,
        Locked = Locked,
        Visible = Visible,
        SamplingAudio = SamplingAudio,
        ReachTracksExpanded = ReachTracksExpanded,
        SalientBodyExpanded = SalientBodyExpanded,
        SalientFaceExpanded = SalientFaceExpanded,
        SalientLeftHandExpanded = SalientLeftHandExpanded,
        SalientRightHandExpanded = SalientRightHandExpanded,
    };
  }

  /// <summary>
  /// Returns 0 when the track is hidden. Otherwise it returns 1 for the track itself, plus 1 for
  /// each expanded body, face or hand region, plus 2 when reach tracks are expanded.
  /// </summary>
  public int CountSalientRegions() {
    return ClipMaxHelper(Visible);
  }

  /// <summary>
  /// Local clip time is the offset into the clip plus CroppedStartSeconds. Example: BeginSeconds 1,
  /// CroppedStartSeconds 0.5, time 2 gives 1.5.
  /// </summary>
  static ClipMix MixSingle(float time, RuntimeClip clip) {
    float g = time - clip.BeginSeconds + clip.CroppedStartSeconds;
    return new ClipMix(clip, g);
  }

  /// <summary>
  /// The blend weight runs from 0 where "after" begins to 1 where "before" ends. InverseLerp clamps
  /// it to 0..1. Example: after.BeginSeconds 2, before.EndSeconds 4, time 3 gives w = 0.5.
  /// </summary>
  static ClipMix MixBlend(float time, RuntimeClip before, RuntimeClip after) {
    float g = time - before.BeginSeconds + before.CroppedStartSeconds;
    float b = time - after.BeginSeconds + after.CroppedStartSeconds;
    float p = after.BeginSeconds;
    float d = before.EndSeconds;
    // Both clips cover time and after starts no earlier than before, so after.BeginSeconds <= time
    // < before.EndSeconds. The weight therefore lies in [0,1) and never reaches 1 inside this
    // method.
    float w = Mathf.InverseLerp(p, d, time);
    return new ClipMix(before, g, after, b, w);
  }

  /// <summary>
  /// For example, a visible track with body and face expanded and reach tracks expanded gives 1 + 1
  /// + 1 + 2 = 5.
  /// </summary>
  int ClipMaxHelper(bool inc) {
    int n = 0;
    if (inc) {
      n++;
      if (SalientBodyExpanded) {
        n++;
      }
      if (SalientFaceExpanded) {
        n++;
      }
      if (SalientLeftHandExpanded) {
        n++;
      }
      if (SalientRightHandExpanded) {
        n++;
      }
      if (ReachTracksExpanded) {
        n += 2;
      }
    }
    return n;
  }

  /// <summary>
  /// Clips are disposed before the list is cleared. Their Track references are left as they were.
  /// </summary>
  public void Dispose() {
    foreach (var clip in clipList) {
      clip.Dispose();
    }
    clipList.Clear();
  }
}

}
