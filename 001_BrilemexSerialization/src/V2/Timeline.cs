/*
 * Converts a V1 timeline to V2 by rebuilding the nested hierarchy from the top down:
 * Timeline.Upgrade maps each Track, and Track.Upgrade maps each Clip, each into a new list.
 * Clip.Upgrade copies the clip's name, ids and timing and converts its RecordingSettings; only
 * LipSyncAnimationId is reset to null.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V2 {
  public sealed class Timeline {
    [NotNull] public List<Track> Tracks { get; set; }
    public float CurrentTime { get; set; }
    public float? In { get; set; }
    public float? Out { get; set; }
    
    /// <summary>
    /// Unlike the other Upgrade methods it has no NotNull marks, yet a null old throws on
    /// old.Tracks just the same.
    /// </summary>
    public static Timeline Upgrade(V1.Timeline old) {
      return new Timeline
      {
        Tracks = old.Tracks.Select((t) => Track.Upgrade(t)).ToList(),
        CurrentTime = old.CurrentTime,
        In = old.In,
        Out = old.Out
      };
    }
  }

  public sealed class Track {
    [NotNull] public string     Name  { get; set; }
    [NotNull] public List<Clip> Clips { get; set; }
    
    [NotNull] public static Track Upgrade([NotNull] V1.Track old) {
      return new Track
      {
        Name = old.Name,
        Clips = old.Clips.Select((c) => Clip.Upgrade(c)).ToList()
      };
    }
  }

  public sealed class Clip {
    [NotNull] public string            Name              { get; set; }
    public           int?              AnimatableId      { get; set; }
    [NotNull] public RecordingSettings RecordingSettings { get; set; }
    public int? HumanAnimationId      { get; set; }
    public int? FacialAnimationId     { get; set; }
    /// <summary>
    /// Always null after Upgrade, which matches Take.Upgrade setting LipSyncAnimation to null.
    /// </summary>
    public int? LipSyncAnimationId    { get; set; }
    public int? AudioClipAnimationId  { get; set; }
    public int? TransformAnimationId  { get; set; }
    /// <summary>
    /// Begin, CroppedStart and CroppedEnd are copied without any check of their order or range.
    /// </summary>
    public float Begin          { get; set; }
    public float CroppedStart   { get; set; }
    public float CroppedEnd     { get; set; }

    [NotNull] public static Clip Upgrade([NotNull] V1.Clip old) {
      return new Clip
      {
        Name = old.Name,
        AnimatableId = old.AnimatableId,
        RecordingSettings = V2.RecordingSettings.Upgrade(old.RecordingSettings),
        HumanAnimationId = old.HumanAnimationId,
        FacialAnimationId = old.FacialAnimationId,
        LipSyncAnimationId = null,
        AudioClipAnimationId = old.AudioClipAnimationId,
        TransformAnimationId = old.TransformAnimationId,
        Begin = old.Begin,
        CroppedStart = old.CroppedStart,
        CroppedEnd = old.CroppedEnd
      };
    }
  }
}
