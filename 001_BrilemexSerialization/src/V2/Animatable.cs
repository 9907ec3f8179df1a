/*
 * Maps a V1 animatable to V2 by copying Id, Path and Bytes and converting Type with a numeric enum
 * cast.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V2 {
  public sealed class Animatable {
    public enum TypeDiscriminator {
      Prop,
      Brilemex
    }

    /// <summary>
    /// The cast maps by number: Prop is 0 and Brilemex is 1. Any other number still converts
    /// without error.
    /// </summary>
    [NotNull] public static Animatable Upgrade([NotNull] V1.Animatable old) {
      return new Animatable
      {
        Type  = (TypeDiscriminator) old.Type,
        Id    = old.Id,
        Path  = old.Path,
        Bytes = old.Bytes
      };
    }

    public TypeDiscriminator Type  { get; set; }
    public int               Id    { get; set; }
    [NotNull] public string  Path  { get; set; }
    [NotNull] public byte[]  Bytes { get; set; }
  }
}
