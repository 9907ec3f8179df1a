/*
 * Sends and receives fixed-size primitives and length-prefixed UTF-8 strings over a connected
 * socket using blocking calls. Each read fills one shared scratch array through ReceiveExactly and
 * reinterprets its first bytes with a pointer cast. Each write stores the value in that array and
 * pushes it out through SendAll, so numbers travel in the host's native byte order with no framing
 * beyond the string length prefix. A value read into the array stays valid only until the next
 * read or write reuses it.
 */
using System;
using System.Net.Sockets;
using System.Text;

namespace Brilemex.AnimationIO
{
    public sealed class SocketBinaryChannel : IDisposable
    {
        readonly Socket socket;
        /// <summary>
        /// Reads and writes share this array; it starts at 1024 bytes and only ever grows.
        /// </summary>
        byte[] buffer = new byte[1024];

        public
        SocketBinaryChannel(Socket socket)
            => this.socket = socket;

        public void
        Dispose() => socket.Dispose();

        public bool// Receiving
        ReadBool()
        {
            ReceiveExactly(1);
            // Any byte other than 0 or 1 is rejected as a protocol error rather than read as true.
            if (buffer[0] is not 0 and not 1) {
                throw new ProtocolException("Invalid bool value.");
            }
            return buffer[0] is not 0;
        }
        public byte
        ReadByte()
        {
            ReceiveExactly(1);
            return buffer[0];
        }
        public double
        ReadDouble()
        {
            ReceiveExactly(8);
            unsafe {
                fixed (byte* bytes = buffer) {
                    // The fixed statement pins the array so the pointer read of its first eight
                    // bytes is stable; byte order is the host's.
                    return *(double*)bytes;
                }
            }
        }
        public float
        ReadFloat()
        {
            ReceiveExactly(4);
            unsafe {
                fixed (byte* bytes = buffer) {
                    return *(float*)bytes;
                }
            }
        }
        public int
        ReadInt()
        {
            ReceiveExactly(4);
            unsafe {
                fixed (byte* bytes = buffer) {
                    return *(int*)bytes;
                }
            }
        }
        /// <summary>
        /// Blocks until exactly count bytes sit at the start of the buffer, growing it by doubling
        /// capped at count. With 1024 bytes and a count of 3000, it fills 1024, grows to 2048,
        /// fills, then grows to 3000 and fills the rest. A count of zero returns at once.
        /// </summary>
        public void
        ReceiveExactly(int count)
        {
            if (count < 0) {
                throw new ProtocolException("Invalid length.");
            }

            int offset = 0;
            while (offset < count) {
                // Resize the array to fit the data as it arrives.
                if (offset == buffer.Length) {
                    Array.Resize(ref buffer,
                        (int)Math.Min((long)buffer.Length * 2, count));
                }

                // Asking for no more than count keeps the bytes of the next value in the socket
                // rather than in this buffer.
                int received = socket.Receive(
                    buffer, offset,
                    Math.Min(count, buffer.Length) - offset,
                    SocketFlags.None);
                // Receive returns zero bytes when the peer has closed the connection, and that is
                // reported as a DccException.
                if (received is 0) {
                    throw new DccException();
                }
                offset += received;
            }
        }
        public long
        ReadLong()
        {
            ReceiveExactly(8);
            unsafe {
                fixed (byte* bytes = buffer) {
                    return *(long*)bytes;
                }
            }
        }
        public short
        ReadShort()
        {
            ReceiveExactly(2);
            unsafe {
                fixed (byte* bytes = buffer) {
                    return *(short*)bytes;
                }
            }
        }
        public string
        ReadString()
        {
            // The int prefix is the UTF-8 byte count, not the character count; ReceiveExactly
            // rejects a negative one, and zero yields an empty string.
            var length = ReadInt();
            ReceiveExactly(length);
            return Encoding.UTF8.GetString(buffer, 0, length);
        }

        public void// Sending
        WriteBool(bool value)
        {
            // Resize the array to fit the data.
            while (buffer.Length < 1) {
                // The new array's contents are discarded rather than copied, because the value is
                // written in fresh right after the resize.
                buffer = new byte[
                    buffer.Length * 2];
            }

            buffer[0] = value ? (byte)1 : (byte)0;

            SendAll(
                socket,
                buffer, 1);
        }
        public void
        WriteByte(byte value)
        {
            // Resize the array to fit the data.
            while (buffer.Length < 1) {
                buffer = new byte[
                    buffer.Length * 2];
            }

            buffer[0] = value;

            SendAll(
                socket,
                buffer, 1);
        }
        public void
        WriteDouble(double value)
        {
            // Resize the array to fit the data.
            while (buffer.Length < 8) {
                buffer = new byte[
                    buffer.Length * 2];
            }

            unsafe {
                fixed (byte* bytes = buffer) {
                    *(double*)bytes = value;
                }
            }

            SendAll(
                socket,
                buffer,
                sizeof(double));
        }
        public void
        WriteFloat(float value)
        {
            // Resize the array to fit the data.
            while (buffer.Length < 4) {
                buffer = new byte[
                    buffer.Length * 2];
            }

            unsafe {
                fixed (byte* bytes = buffer) {
                    *(float*)bytes = value;
                }
            }

            SendAll(
                socket,
                buffer,
                sizeof(float));
        }
        public void
        WriteInt(int value)
        {
            // Resize the array to fit the data.
            while (buffer.Length < 4) {
                buffer = new byte[
                    buffer.Length * 2];
            }

            unsafe {
                fixed (byte* bytes = buffer) {
                    *(int*)bytes = value;
                }
            }

            SendAll(
                socket,
                buffer, sizeof(int));
        }
        public void
        WriteString(string value)
        {
            // The prefix carries the byte count, not the character count: "é" has length 1 but
            // encodes to 2 bytes, so 2 is sent.
            int lengthInBytes = Encoding.UTF8.GetByteCount(value);
            WriteInt(lengthInBytes);

            // Resize the array to fit the data.
            while (buffer.Length < lengthInBytes) {
                // Doubling from 1024 to fit 3000 bytes gives 2048 and then 4096.
                buffer = new byte[
                    buffer.Length * 2];
            }

            // An empty string sends only the zero length prefix.
            if (value.Length > 0) {
                Encoding.UTF8.GetBytes(value, 0, value.Length,
                    buffer, 0);

                SendAll(
                    socket,
                    buffer, lengthInBytes);
            }
        }

        /// <summary>Set the send/receive timeout for held socket.</summary>
        public void
        SetTimeouts(int timeout/*ms*/)
        {
            // Timeouts are in milliseconds and apply to later blocking Send and Receive calls.
            socket.SendTimeout =
                timeout;
            socket.ReceiveTimeout =
                timeout;
        }
        /// <summary>Close the connection.</summary>
        public void
        ShutdownBoth()
        { socket.Shutdown(SocketShutdown.Both); }

        static void
        SendAll(Socket target,
            byte[] data, int count)
        {
            int offset = 0;
            while (offset < count) {
                // Send may accept fewer bytes than offered, so the loop sends the rest from the
                // updated offset until all count bytes are out.
                int sent = target.Send(
                    data, offset, count - offset,
                    SocketFlags.None);
                offset += sent;
            }
        }
    }
}
