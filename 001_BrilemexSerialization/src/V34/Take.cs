/*
 * Describes one take: its name, an optional character link, recording flags, an animation bundle,
 * optional In and Out points, the playhead time, a lens preset and the intervals marked as mocap
 * motion. Upgrade copies the scalars and nullable ids from V33. It converts the settings, the
 * bundle and each interval through their own Upgrade methods.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V34
{
  public sealed class Take
  {
    public int Id { get; set; }

    [NotNull]
    public string Name { get; set; }

    public int? BrilemexId { get; set; }

    [NotNull]
    public RecordingSettings RecordingSettings { get; set; }

    [NotNull]
    public AnimationBundle AnimationBundle { get; set; }

    /// <summary>
    /// Both stay null when they are unset in V33, and Upgrade does not check In against Out.
    /// </summary>
    public int? In { get; set; }

    public int? Out { get; set; }

    public float CurrentTime { get; set; }

    public int? CalibrationTakeReferenceId { get; set; }

    [NotNull]
    public string CurrentLensPreset { get; set; }

    [NotNull]
    public List<Interval> HumanMotionFromMocap { get; set; }

    public bool IsPose { get; set; }

    [NotNull]
    public static Take Upgrade([NotNull] V33.Take old)
      => new Take {
        Id = old.Id,
        BrilemexId = old.BrilemexId,
        Name = old.Name,
        In = old.In,
        Out = old.Out,
        CurrentTime = old.CurrentTime,
        RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
        AnimationBundle = AnimationBundle.Upgrade(old.AnimationBundle),
        CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
        CurrentLensPreset = old.CurrentLensPreset,
        HumanMotionFromMocap = old.HumanMotionFromMocap.Select(Interval.Upgrade).ToList(),
        IsPose = old.IsPose };
  }
}
