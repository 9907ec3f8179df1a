/*
 * Stores an active flag and a position, rotation and scale for a light. Upgrade copies the flag
 * and the three Unity struct values from V34 unchanged, without normalizing the rotation or
 * checking the scale.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V35
{
  public sealed class SerializableDirectionalLight
  {
    public bool Active { get; set; }

    public UnityEngine.Vector3 Position { get; set; }

    public UnityEngine.Quaternion Rotation { get; set; }

    public UnityEngine.Vector3 Scale { get; set; }

    [NotNull]
    public static SerializableDirectionalLight Upgrade([NotNull] global::Brilemex.Serialization.V34.SerializableDirectionalLight old)
      => new SerializableDirectionalLight {
        Active = old.Active,
        Position = old.Position,
        Rotation = old.Rotation,
        Scale = old.Scale };
  }
}
