/*
 * Width, height and raw byte data for a texture; the type has no Upgrade method.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V18;

public class SerializableTexture2D
{
    public int Width { get; set; }
    public int Height { get; set; }
    [NotNull] public byte[] Bytes { get; set; }
}
