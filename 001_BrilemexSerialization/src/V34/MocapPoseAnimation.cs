/*
 * Tags a set of landmark animations with the kind of pose source. Upgrade casts the V33 type by
 * number and converts each landmark animation into a new array.
 */
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V34
{
  public sealed class MocapPoseAnimation
  {
    /// <summary>
    /// Upgrade maps this enum by its underlying number, so the values 0 and 1 must stay stable.
    /// </summary>
    public enum TypeDiscriminator
    {
      BlazePose = 0,
      AldatiaPose = 1
    }

    public TypeDiscriminator Type { get; set; }

    [NotNull]
    public LandmarkAnimation[] LandmarksAnimation { get; set; }

    [NotNull]
    public static MocapPoseAnimation Upgrade([NotNull] V33.MocapPoseAnimation old)
      => new MocapPoseAnimation {
        Type = (TypeDiscriminator)old.Type,
        LandmarksAnimation = old.LandmarksAnimation.Select(LandmarkAnimation.Upgrade).ToArray() };
  }
}
