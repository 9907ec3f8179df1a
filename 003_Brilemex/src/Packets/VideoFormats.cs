/*
 * Packet types for a BinaryStreamCodec: an image with its dimensions and three bytes per pixel,
 * and a bundle of up to two optional PoseFrames.
 */
namespace Brilemex.Packets
{
    public sealed class ImagePacket
    {
        public int Width {  get => _width; set => _width = value; }
        public int Height { get => _height; set => _height = value; }
        public byte[] Pixels { get => _rgba; set => _rgba = value; }

        byte[] _rgba = System.Array.Empty<byte>();
        int _width, _height;

        public static ImagePacket ReadPacket(BinaryStreamCodec reader)
        {
            var width = reader.ReadInt32();
            var height = reader.ReadInt32();

            if (width < 0 || height < 0)
            {
                throw new System.IO.InvalidDataException("Image dimensions must not be negative.");
            }

            // Computed as a long so the product cannot wrap. For example, 50000x50000 needs
            // 7,500,000,000 bytes, which is above int.MaxValue, so it is rejected rather than
            // read.
            var length = (long)width * height * 3;
            if (length > int.MaxValue)
            {
                throw new System.IO.InvalidDataException("Image dimensions are too large.");
            }

            return new ImagePacket()
            {
                Height = height,
                Width = width,
                Pixels = reader.ReadByteArray((int)length)
            };
        }

        public void Write(BinaryStreamCodec writer)
        {
            // The dimensions are written in the same order ReadPacket reads them.
            writer.WriteInt32(_width);
            writer.WriteInt32(_height);
            writer.WriteBytes(_rgba, 0);
        }
    }

    public sealed class FrameBundle
    {
        public PoseFrame Primary;
        public PoseFrame Secondary;

        public static FrameBundle ReadBundle(BinaryStreamCodec reader)
        {
            // Each frame follows a presence flag, and false leaves the field null. Initializers
            // run in order, so Primary's flag and frame are read before Secondary's.
            return new()
            {
                Primary = reader.ReadBool() ? PoseFrame.Read(reader) : null, 
                Secondary = reader.ReadBool() ? PoseFrame.Read(reader) : null
            };
        }
    }
}
