/*
 * Defines the V19 take record together with its time intervals and recording flags, each with an
 * Upgrade that maps the V18 counterpart field by field. Take.Upgrade hands RecordingSettings,
 * AnimationBundle and every Interval to their own Upgrade methods and copies the rest directly.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V19 {
  public sealed class Take {
    public int             Id                       { get; set; }
    [NotNull] public string          Name           { get; set; }
    /// <summary>
    /// Upgrade copies this unchanged, and Brilemex.Upgrade copies Brilemex.Id unchanged too, so any
    /// match between this value and a Brilemex.Id survives conversion.
    /// </summary>
    public int?            BrilemexId             { get; set; }
    [NotNull] public RecordingSettings        RecordingSettings        { get; set; }
    [NotNull] public AnimationBundle          AnimationBundle          { get; set; }
    /// <summary>
    /// A null In or Out in V18 stays null, since nullable assignment keeps HasValue.
    /// </summary>
    public float?          In                       { get; set; }
    public float?          Out                      { get; set; }
    public float           CurrentTime              { get; set; }
    public int?            CalibrationTakeReferenceId { get; set; }
    [NotNull] public string CurrentLensPreset    { get; set; }
    /// <summary>
    /// Rebuilt as a new list with one Interval.Upgrade per entry; an empty list stays empty.
    /// </summary>
    [NotNull] public List<Interval> HumanMotionFromMocap { get; set; }
    public bool IsPose { get; set; }

    [NotNull] public static Take Upgrade([NotNull] V18.Take old) {
      return new Take
      {
        Id                  = old.Id,
        BrilemexId        = old.BrilemexId,
        Name                = old.Name,
        In                  = old.In,
        Out                 = old.Out,
        CurrentTime         = old.CurrentTime,
        RecordingSettings   = V19.RecordingSettings.Upgrade(old.RecordingSettings),
        AnimationBundle     = V19.AnimationBundle.Upgrade(old.AnimationBundle),
        CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
        CurrentLensPreset = old.CurrentLensPreset,
        HumanMotionFromMocap = old.HumanMotionFromMocap.Select((x) => Interval.Upgrade(x)).ToList(),
        IsPose = old.IsPose
      };
    }
  }

  public sealed class Interval {
    public float Start { get; set; }
    /// <summary>
    /// Start and End are copied without checking that Start is not after End.
    /// </summary>
    public float End { get; set; }
    
    [NotNull] public static Interval Upgrade([NotNull] V18.Interval old) {
      return new Interval
      {
        Start = old.Start,
        End = old.End
      };
    }
  }

  public sealed class RecordingSettings {
    public bool Facial    { get; set; }
    public bool LipSync   { get; set; }
    public bool Audio     { get; set; }
    /// <summary>
    /// Upgrade assigns this array directly rather than building a new one, unlike the Interval list
    /// in Take.Upgrade.
    /// </summary>
    [NotNull] public bool[] HumanBones { get; set; }
    
    [NotNull] public static RecordingSettings Upgrade([NotNull] V18.RecordingSettings old) {
      return new RecordingSettings
      {
        Facial = old.Facial,
        LipSync = old.LipSync,
        Audio = old.Audio,
        HumanBones = old.HumanBones
      };
    }
  }
}
