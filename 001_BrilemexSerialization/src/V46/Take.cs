/*
 * Holds one take with its identifiers, in and out points, current time, pose and visibility flags
 * and animation bundle, and rebuilds it from the previous format. Upgrade copies plain and
 * nullable fields as they are and converts the bundle through AnimationBundle.Upgrade, which in
 * turn upgrades each stream in it.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V46
{
/// <summary>
/// A recorded take. BrilemexId, In, Out and CalibrationTakeReferenceId are nullable, and null is
/// carried over as null.
/// </summary>
public sealed class Take
{
    [NotNull]  public AnimationBundle         AnimationBundle            { get; set; }
    public int?                               CalibrationTakeReferenceId { get; set; }
    public float                              CurrentTime                { get; set; }
    public int                                Id                         { get; set; }
    public int?                               In                         { get; set; }
    public bool                               IsPose                     { get; set; }
    public int?                               BrilemexId               { get; set; }
    [NotNull]  public string                  Name                       { get; set; }
    public int?                               Out                        { get; set; }
    public bool                               Visible                    { get; set; }

    /// <summary>
    /// The bundle is required. AnimationBundle.Upgrade reads old.Video first, so a null bundle
    /// throws NullReferenceException before any stream is converted.
    /// </summary>
    [NotNull]
    public static Take Upgrade([NotNull] V45.Take old) =>
        new Take
        {
            Id                         = old.Id,
            BrilemexId               = old.BrilemexId,
            Name                       = old.Name,
            In                         = old.In,
            Out                        = old.Out,
            CurrentTime                = old.CurrentTime,
            AnimationBundle            = AnimationBundle.Upgrade(old.AnimationBundle),
            CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
            IsPose                     = old.IsPose,
            Visible                    = old.Visible
        };
}
}
