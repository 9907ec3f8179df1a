/*
 * Keeps a texture as a width, a height and a byte buffer. Upgrade carries all three over from V34
 * without checking the buffer size against the dimensions.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V35
{
  public sealed class SerializableTexture2D
  {
    public int Width { get; set; }

    public int Height { get; set; }

    [NotNull]
    public byte[] Bytes { get; set; }

    [NotNull]
    public static SerializableTexture2D Upgrade([NotNull] global::Brilemex.Serialization.V34.SerializableTexture2D old)
      => new SerializableTexture2D {
        Width = old.Width,
        Height = old.Height,
        Bytes = old.Bytes };
  }
}
