/*
 * Holds one recorded V17 take: a name, a Brilemex id, in and out points, the current time,
 * recording settings, animation ids, a calibration take reference, a lens preset, mocap intervals
 * and a pose flag. Upgrade builds it from V16. The settings, the bundle and each interval go
 * through their own Upgrade methods, while ids, times and strings are copied.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V17;

public sealed class Take
{
    public int Id { set; get; }
    [NotNull] public string Name { set; get; }
    public int? BrilemexId { set; get; }
    [NotNull] public RecordingSettings RecordingSettings { set; get; }
    [NotNull] public AnimationBundle AnimationBundle { set; get; }
    public float? In { set; get; }
    public float? Out { set; get; }
    public float CurrentTime { set; get; }
    /// <summary>
    /// Upgrade keeps a null V16 value null and otherwise casts it to this type; an enum to enum
    /// cast carries the underlying number, not the member name.
    /// </summary>
    public TakeVideoAnimationType? TakeVideoAnimationType { set; get; }
    public int? CalibrationTakeReferenceId { set; get; }
    [NotNull] public string CurrentLensPreset { set; get; }
    [NotNull] public List<Interval> HumanMotionFromMocap { set; get; }
    public bool IsPose { set; get; }

    [NotNull]
    public static Take Upgrade([NotNull] V16.Take old) => new()
    {
        Id = old.Id,
        BrilemexId = old.BrilemexId,
        Name = old.Name,
        In = old.In,
        Out = old.Out,
        CurrentTime = old.CurrentTime,
        RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
        AnimationBundle = AnimationBundle.Upgrade(old.AnimationBundle),
        CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
        TakeVideoAnimationType = old.TakeVideoAnimationType == null
            ? null
            : (TakeVideoAnimationType?)old.TakeVideoAnimationType,
        CurrentLensPreset = old.CurrentLensPreset,
        HumanMotionFromMocap = old.HumanMotionFromMocap.Select(Interval.Upgrade).ToList(),
        IsPose = old.IsPose
    };
}
