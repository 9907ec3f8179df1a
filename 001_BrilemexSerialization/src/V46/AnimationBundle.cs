/*
 * Holds every animation stream recorded for one take and rebuilds it from the previous format's
 * bundle. Upgrade creates an empty bundle and then fills each property from the old one. Optional
 * streams pass through a null check and their own Upgrade, interval lists are converted element by
 * element into new lists, and the wrist-tracking flag is copied. Nested upgrades such as
 * VideoAnimation and HumanAnimation in turn upgrade their own parts, so one call converts the
 * whole stream tree.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V46
{
public sealed class AnimationBundle
{
    [CanBeNull] public      AudioClipAnimation      Audio         { get; set; }
    [CanBeNull] public      HumanAnimation          CleanBody     { get; set; }
    [CanBeNull] public      FootContactAnimation    FootContacts  { get; set; }
    [NotNull]   public      List<Interval>          HasCleanedBody { get; set; }
    [NotNull]   public      List<Interval>          HasSmoothedBody { get; set; }
    [NotNull]   public      List<Interval>          HasSmoothedFace { get; set; }
    [NotNull]   public      List<Interval>          HasSmoothedFingers { get; set; }
    public                  bool                    HasWristTracking { get; set; }
    [CanBeNull] public      LipSyncAnimation        LipSync       { get; set; }
    [CanBeNull] public      BodyPoses               NoisyBody     { get; set; }
    [CanBeNull] public      FingerPoses             NoisyFingers  { get; set; }
    [CanBeNull] public      FaceAnimation           SmoothedFace  { get; set; }
    [CanBeNull] public      HumanAnimation          SmoothedHuman { get; set; }
    [CanBeNull] public      VideoAnimation          Video         { get; set; }

    [NotNull]
    public static AnimationBundle Upgrade([NotNull] V45.AnimationBundle old)
    {
        var result = new AnimationBundle();

        // Each optional stream stays null when the old one is null; otherwise its own Upgrade
        // builds the new object.
        result.Video          = old.Video == null ? null : VideoAnimation.Upgrade(old.Video);
        result.Audio          = old.Audio == null ? null : AudioClipAnimation.Upgrade(old.Audio);
        result.NoisyBody      = old.NoisyBody == null ? null : BodyPoses.Upgrade(old.NoisyBody);
        result.NoisyFingers   = old.NoisyFingers == null ? null : FingerPoses.Upgrade(old.NoisyFingers);
        result.HasWristTracking = old.HasWristTracking;
        // Interval lists are marked not null, so they are converted without a null check, and a
        // null old list makes Select throw ArgumentNullException. Each old Interval becomes a new
        // one in the same order, so a list holding one interval with From 0 and To 10 yields a new
        // list holding one Interval from 0 to 10.
        result.HasSmoothedBody = old.HasSmoothedBody.Select(Interval.Upgrade).ToList();
        result.HasSmoothedFingers = old.HasSmoothedFingers.Select(Interval.Upgrade).ToList();
        result.HasSmoothedFace = old.HasSmoothedFace.Select(Interval.Upgrade).ToList();
        result.SmoothedHuman  = old.SmoothedHuman == null ? null : HumanAnimation.Upgrade(old.SmoothedHuman);
        result.SmoothedFace   = old.SmoothedFace == null ? null : FaceAnimation.Upgrade(old.SmoothedFace);
        result.LipSync        = old.LipSync == null ? null : LipSyncAnimation.Upgrade(old.LipSync);
        result.HasCleanedBody = old.HasCleanedBody.Select(Interval.Upgrade).ToList();
        result.CleanBody      = old.CleanBody == null ? null : HumanAnimation.Upgrade(old.CleanBody);
        result.FootContacts   = old.FootContacts == null ? null : FootContactAnimation.Upgrade(old.FootContacts);
        return result;
    }
}
}
