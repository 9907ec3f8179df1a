/*
 * Reads and writes primitive values, UTF-8 strings, raw byte runs and Unity vector and quaternion
 * types over one or two streams, through a BinaryWriter and a BinaryReader. Each write method
 * throws when no writer was built, and each read method throws when no reader was built. Strings
 * go out as a 4-byte Int32 byte count followed by UTF-8 bytes, and ReadString expects exactly that
 * layout. Byte runs carry no length prefix, so the reading side must already know the count.
 * WriteString and ReadString share one scratch buffer, which EnsureCapacity grows by doubling up
 * to a fixed ceiling.
 */
using System;
using System.IO;
using Brilemex.Serialization;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Brilemex;

public sealed class BinaryStreamCodec : IDisposable
{
    /// <summary>
    /// Scratch buffer used only by WriteString and ReadString. EnsureCapacity replaces it with a
    /// new array rather than resizing it, so its earlier contents are not kept.
    /// </summary>
    private byte[] _buffer;
    /// <summary>
    /// Upper bound in bytes for any one string. The default 300 &lt;&lt; 20 is 314,572,800 bytes
    /// (300 MiB).
    /// </summary>
    private readonly int _maxCapacity;
    /// <summary>
    /// Null when no usable write stream was given; every Write method and Flush check this first.
    /// </summary>
    private readonly BinaryWriter _writer;
    /// <summary>
    /// Null when no usable read stream was given; every Read method checks this first.
    /// </summary>
    private readonly BinaryReader _reader;
    /// <summary>
    /// Picks the roles from the stream's CanRead and CanWrite. A read-write stream gets both a
    /// reader and a writer over the same object, so they share one position, and reading back what
    /// was written needs the caller to reposition the stream.
    /// </summary>
    public BinaryStreamCodec(Stream stream, int initialCapacity = 1024, int maxCapacity = 300 << 20)
        : this(
            readStream: stream.CanRead ? stream : null,
            writeStream: stream.CanWrite ? stream : null,
            initialCapacity,
            maxCapacity
        ) { }

    /// <summary>
    /// initialCapacity may be 0, because EnsureCapacity's doubling starts from at least 1. A
    /// negative value makes the array allocation below throw.
    /// </summary>
    public BinaryStreamCodec(Stream readStream, Stream writeStream, int initialCapacity = 1024, int maxCapacity = 300 << 20)
    {
        _maxCapacity = maxCapacity;
        _buffer = new byte[initialCapacity];
        _writer = writeStream != null ? new(writeStream) : null;
        _reader = readStream != null ? new(readStream) : null;
    }
    #region Serialize
    /// <summary>
    /// 序列化 bool 值
    /// </summary>
    /// <param name="val">要序列化的值</param>
	public void WriteBool(bool val)
    {
        // The same guard opens every write method, so a codec built on a read-only stream fails
        // before touching any stream.
        if (_writer == null)
        {
            throw new NotSupportedException("Stream is read-only.");
        }
        _writer.Write(val);
    }

    /// <summary>
    /// 序列化 sbyte 值
    /// </summary>
    /// <param name="val">要序列化的值</param>
    public void WriteSByte(sbyte val)
	{
		if (_writer == null)
		{
			throw new NotSupportedException("Stream is read-only.");
        }
        _writer.Write(val);
    }

    /// <summary>
    /// 序列化 byte 值
    /// </summary>
    /// <param name="val">要序列化的值</param>
    public void WriteByte(byte val)
	{
        if (_writer == null)
        {
            throw new NotSupportedException("Stream is read-only.");
        }
        _writer.Write(val);
    }

    /// <summary>
    /// 序列化 short 值
    /// </summary>
    /// <param name="val">要序列化的值</param>
    public void WriteInt16(short val)
	{
		if (_writer == null)
		{
			throw new NotSupportedException("Stream is read-only.");
        }
        _writer.Write(val);
    }

    /// <summary>
    /// 序列化 ushort 值
    /// </summary>
    /// <param name="val">要序列化的值</param>
    public void WriteUInt16(ushort val)
	{
		if (_writer == null)
		{
			throw new NotSupportedException("Stream is read-only.");
        }
        _writer.Write(val);
    }

    /// <summary>
    /// 序列化 int 值
    /// </summary>
    /// <param name="val">要序列化的值</param>
    public void WriteInt32(int val)
	{
		if (_writer == null)
		{
			throw new NotSupportedException("Stream is read-only.");
        }
        _writer.Write(val);
    }

    /// <summary>
    /// 序列化 uint 值
    /// </summary>
    /// <param name="val">要序列化的值</param>
    public void WriteUInt32(uint val)
	{
		if (_writer == null)
		{
			throw new NotSupportedException("Stream is read-only.");
        }
        _writer.Write(val);
    }

    /// <summary>
    /// 序列化 long 值
    /// </summary>
    /// <param name="val">要序列化的值</param>
    public void WriteInt64(long val)
	{
		if (_writer == null)
		{
			throw new NotSupportedException("Stream is read-only.");
        }
        _writer.Write(val);
    }

    /// <summary>
    /// 序列化 ulong 值
    /// </summary>
    /// <param name="val">要序列化的值</param>
    public void WriteUInt64(ulong val)
	{
		if (_writer == null)
		{
			throw new NotSupportedException("Stream is read-only.");
        }
        _writer.Write(val);
    }

    /// <summary>
    /// 序列化 float 值
    /// </summary>
    /// <param name="val">要序列化的值</param>
    public void WriteSingle(float val)
	{
		if (_writer == null)
		{
			throw new NotSupportedException("Stream is read-only.");
        }
        _writer.Write(val);
    }

    /// <summary>
    /// 序列化 double 值
    /// </summary>
    /// <param name="val">要序列化的值</param>
    public void WriteDouble(double val)
	{
		if (_writer == null)
		{
			throw new NotSupportedException("Stream is read-only.");
        }
        _writer.Write(val);
    }

    /// <summary>
    /// 序列化字符串
    /// </summary>
    /// <param name="val">要序列化的值</param>
    public void WriteString(string val)
	{
		if (_writer == null)
		{
			throw new NotSupportedException("Stream is read-only.");
		}
		// The byte count can exceed val.Length for non-ASCII text. For example, "é" is 1 char but
		// 2 UTF-8 bytes.
		var byteCount = System.Text.Encoding.UTF8.GetByteCount(val);
		// Must run before GetBytes, which writes into _buffer from index 0 and throws if the
		// buffer is too small. It also rejects strings over _maxCapacity before anything reaches
		// the stream.
		EnsureCapacity(byteCount);
		System.Text.Encoding.UTF8.GetBytes(val, 0, val.Length, _buffer, 0);
		// A fixed 4-byte Int32 prefix, not the 7-bit encoded length that
		// BinaryWriter.Write(string) uses, so the data must be read back with ReadString here and
		// not BinaryReader.ReadString.
		_writer.Write(byteCount);
		_writer.Write(_buffer, 0, byteCount);
	}

    /// <summary>
    /// 序列化一个byte数组
    /// </summary>
    /// <param name="val">要序列化的byte数组</param>
    public void WriteBytes(byte[] val, int offset = 0)
    {
        // Writes from offset to the end of the array, with no length prefix.
        WriteByteRange(val, offset, val.Length - offset);
    }

    /// <summary>
    /// 序列化一个byte数组
    /// </summary>
    /// <param name="val">要序列化的byte数组</param>
    public void WriteByteRange(byte[] val, int offset, int count)
	{
		if (_writer == null)
		{
			throw new NotSupportedException("Stream is read-only.");
		}
		// Raw bytes only. The reader must get count some other way, for example by writing it
		// first with WriteInt32.
		_writer.Write(val, offset, count);
	}

	/// <summary>
	/// 序列化 Unity的二维向量
	/// </summary>
	/// <param name="val">要序列化的值</param>
	public void WriteVector2(Vector2 val)
	{
		if (_writer == null)
		{
			throw new NotSupportedException("Stream is read-only.");
		}
		// Components go out in x, y order, and ReadVector2 consumes them in the same order.
		_writer.Write(val.x);
		_writer.Write(val.y);
	}

    /// <summary>
    /// 序列化 Unity 的三维向量
    /// </summary>
    /// <param name="val">要序列化的值</param>
    public void WriteVector3(Vector3 val)
	{
		if (_writer == null)
		{
			throw new NotSupportedException("Stream is read-only.");
		}
		_writer.Write(val.x);
		_writer.Write(val.y);
		_writer.Write(val.z);
	}

	/// <summary>
	/// 序列化四维向量
	/// </summary>
	/// <param name="val">要序列化的值</param>
	public void WriteVector4(Vector4 val)
	{
		if (_writer == null)
		{
			throw new NotSupportedException("Stream is read-only.");
		}
		// Vector4 and Quaternion share one 16-byte layout of x, y, z, w, so ReadVector3FromVector4
		// can consume this output and drop w.
		_writer.Write(val.x);
		_writer.Write(val.y);
		_writer.Write(val.z);
		_writer.Write(val.w);
	}

	/// <summary>
	/// 序列化四元数
	/// </summary>
	/// <param name="val">要序列化的值</param>
	public void WriteQuaternion(Quaternion val)
	{
		if (_writer == null)
		{
			throw new NotSupportedException("Stream is read-only.");
		}
		_writer.Write(val.x);
		_writer.Write(val.y);
		_writer.Write(val.z);
		_writer.Write(val.w);
	}

    /// <summary>
    /// 序列化三维旋转向量
    /// </summary>
    /// <param name="val">要序列化的值</param>
    public void WriteFloat3(RotationVector val)
	{
		if (_writer == null)
		{
			throw new NotSupportedException("Stream is read-only.");
		}
        // Writes three floats (12 bytes) in X, Y, Z order, matching ReadFloat3.
        _writer.Write(val.X);
        _writer.Write(val.Y);
        _writer.Write(val.Z);
    }
    #endregion

    /// <summary>
    /// Pushes data buffered in the writer down to the underlying stream.
    /// </summary>
    public void Flush()
    {
        if (_writer == null)
            throw new NotSupportedException("Stream is read-only.");
        _writer.Flush();
    }
    #region Deserialize
    /// <summary>
    /// 反序列化 bool 值
    /// </summary>
    public bool ReadBool()
    {
        if (_reader == null)
		{
			throw new NotSupportedException("Stream is write-only.");
        }
        return _reader.ReadBoolean();
    }

    /// <summary>
    /// 反序列化 sbyte 值
    /// </summary>
    public sbyte ReadSByte()
	{
		if (_reader == null)
		{
			throw new NotSupportedException("Stream is write-only.");
        }
        return _reader.ReadSByte();
    }

    /// <summary>
    /// 反序列化 byte 值
    /// </summary>
    public byte ReadByte()
	{
		if (_reader == null)
		{
			throw new NotSupportedException("Stream is write-only.");
        }
        return _reader.ReadByte();
    }

    /// <summary>
    /// 反序列化 short 值
    /// </summary>
    public short ReadInt16()
	{
		if (_reader == null)
		{
			throw new NotSupportedException("Stream is write-only.");
        }
        return _reader.ReadInt16();
    }

    /// <summary>
    /// 反序列化 ushort 值
    /// </summary>
    public ushort ReadUInt16()
	{
		if (_reader == null)
		{
			throw new NotSupportedException("Stream is write-only.");
        }
        return _reader.ReadUInt16();
    }

    /// <summary>
    /// 反序列化 int 值
    /// </summary>
    public int ReadInt32()
	{
		if (_reader == null)
		{
			throw new NotSupportedException("Stream is write-only.");
        }
        return _reader.ReadInt32();
    }

    /// <summary>
    /// 反序列化 uint 值
    /// </summary>
    public uint ReadUInt32()
	{
		if (_reader == null)
		{
			throw new NotSupportedException("Stream is write-only.");
        }
        return _reader.ReadUInt32();
    }

    /// <summary>
    /// 反序列化 long 值
    /// </summary>
    public long ReadInt64()
	{
		if (_reader == null)
		{
			throw new NotSupportedException("Stream is write-only.");
        }
        return _reader.ReadInt64();
    }

    /// <summary>
    /// 反序列化 ulong 值
    /// </summary>
    public ulong ReadUInt64()
	{
		if (_reader == null)
		{
			throw new NotSupportedException("Stream is write-only.");
        }
        return _reader.ReadUInt64();
    }

    /// <summary>
    /// 反序列化 float 值
    /// </summary>
    public float ReadSingle()
	{
		if (_reader == null)
		{
			throw new NotSupportedException("Stream is write-only.");
        }
        return _reader.ReadSingle();
    }

    /// <summary>
    /// 反序列化 double 值
    /// </summary>
    public double ReadDouble()
	{
		if (_reader == null)
		{
			throw new NotSupportedException("Stream is write-only.");
        }
        return _reader.ReadDouble();
    }

    /// <summary>
    /// 反序列化字符串
    /// </summary>
    public string ReadString()
	{
		if (_reader == null)
		{
			throw new NotSupportedException("Stream is write-only.");
		}
		// The prefix comes straight from the stream, so a negative or oversized value fails in
		// EnsureCapacity with a FormatException before any allocation.
		var length = _reader.ReadInt32();
		EnsureCapacity(length);
		var readLength = 0;
		// Loops because Stream.Read may return fewer bytes than asked. A return of 0 means the
		// stream ended mid-string and is reported as EndOfStreamException.
		while (readLength < length)
        {
            var read = _reader.Read(_buffer, readLength, length - readLength);
            if (read <= 0) throw new EndOfStreamException();
            readLength += read;
        }
        // Decodes only the first length bytes, since the buffer may be larger and still hold bytes
        // from earlier calls.
        return System.Text.Encoding.UTF8.GetString(_buffer, 0, length);
	}

    public void ReadBytes(byte[] result, int offset = 0)
    {
        // Fills result from offset to its end.
        ReadByteRange(result, offset, result.Length - offset);
    }

    public void ReadByteRange(byte[] result, int offset, int count)
    {
		if (_reader == null)
		{
			throw new NotSupportedException("Stream is write-only.");
		}
		var readLength = 0;
		// A count of 0 returns at once without reading the stream.
		while (readLength < count)
		{
			var read = _reader.Read(result, offset + readLength, count - readLength);
			if (read <= 0) throw new EndOfStreamException();
			readLength += read;
		}
	}

    public byte[] ReadByteArray(int length)
    {
        // The stream must hold at least length more bytes, or ReadByteRange throws
        // EndOfStreamException partway through.
        byte[] result = new byte[length];
        ReadByteRange(result, 0, length);
        return result;
    }

	/// <summary>
	/// 反序列化 Unity 的二维向量
	/// </summary>
	public Vector2 ReadVector2()
	{
		if (_reader == null)
		{
			throw new NotSupportedException("Stream is write-only.");
		}
		// C# evaluates arguments left to right, so the first float read becomes x and the second
		// y, matching WriteVector2.
		return new Vector2(_reader.ReadSingle(), _reader.ReadSingle());
	}

    /// <summary>
    /// 反序列化 Unity 的三维向量
    /// </summary>
    public Vector3 ReadVector3()
	{
		if (_reader == null)
		{
			throw new NotSupportedException("Stream is write-only.");
		}
		return new Vector3(_reader.ReadSingle(), _reader.ReadSingle(), _reader.ReadSingle());
	}

	/// <summary>
	/// 读取 Unity 的四维向量并转为三维向量
	/// </summary>
	public Vector3 ReadVector3FromVector4()
	{
		if (_reader == null)
		{
			throw new NotSupportedException("Stream is write-only.");
		}
		// The explicit Vector4-to-Vector3 conversion keeps x, y, z and discards w. All four floats
		// are still consumed, so the stream advances 16 bytes.
		return (Vector3)new Vector4(_reader.ReadSingle(), _reader.ReadSingle(), _reader.ReadSingle(), _reader.ReadSingle());
	}

	/// <summary>
	/// 反序列化 Unity 的四元数
	/// </summary>
	public Quaternion ReadQuaternion()
	{
		if (_reader == null)
		{
			throw new NotSupportedException("Stream is write-only.");
		}
		// Components are taken as stored, with no normalization.
		return new Quaternion(_reader.ReadSingle(), _reader.ReadSingle(), _reader.ReadSingle(), _reader.ReadSingle());
	}

  /// <summary>
  /// 反序列化 三维旋转向量
  /// </summary>
	public RotationVector ReadFloat3()
	{
		if (_reader == null)
		{
			throw new NotSupportedException("Stream is write-only.");
		}
		// The left-to-right argument order yields X, Y, Z, matching WriteFloat3.
		return new RotationVector(_reader.ReadSingle(), _reader.ReadSingle(), _reader.ReadSingle());
	}
	#endregion

	public void Dispose()
	{
		// Disposing the writer first lets it flush buffered data before its stream is closed.
		// BinaryWriter and BinaryReader built without leaveOpen also close their underlying
		// streams.
		_writer?.Dispose();
		_reader?.Dispose();
	}

    void EnsureCapacity(int length)
    {
        // Only ReadString can pass a negative length here, from a corrupt prefix. UTF-8 byte
        // counts are never negative.
        if (length < 0) throw new FormatException("Value length is invalid.");
        if (length > _maxCapacity) throw new FormatException("Value is too large.");
        var capacity = _buffer.Length;
        if (capacity >= length) return;
        while (capacity < length)
        {
            // Doubles the capacity in long arithmetic so that capacity * 2 cannot overflow int,
            // then clamps it to _maxCapacity. For example, with capacity 1024 and length 3000 it
            // goes 2048, then 4096. With capacity 0, Max gives 1, then 2, 4 and so on.
            capacity = (int)Math.Min(Math.Max(capacity * 2L, 1L), _maxCapacity);
            // Stops once the clamped ceiling is reached and still cannot hold length.
            if (capacity < length && capacity == _maxCapacity) throw new FormatException("Value is too large.");
        }

        // Old contents are dropped, which is acceptable because both callers fill the buffer from
        // index 0 before reading it.
        _buffer = new byte[capacity];
    }

    /// <summary>
    /// Closing the writer also closes its stream. When reader and writer share one stream, the
    /// reader loses it too.
    /// </summary>
    public void CloseWriter() => _writer.Close();

    /// <summary>
    /// Closing the reader also closes its stream, with the same effect on a shared writer.
    /// </summary>
    public void CloseReader() => _reader.Close();
}
