// Stand-in for the Autodesk FBX SDK (Autodesk.Fbx): FBX's binary file form (7.x), read into the same node tree as the ASCII form.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace Autodesk.Fbx
{
	internal static class FbxBinary
	{
		private const string Magic = "Kaydara FBX Binary  \0";

		/// <summary>The top-level elements of an FBX file in either form; a file without an Objects element is no FBX file.</summary>
		public static List<FbxAsciiNode> Read(byte[] bytes)
		{
			var nodes = bytes.Length >= 27 && Encoding.ASCII.GetString(bytes, 0, Magic.Length) == Magic
				? Parse(bytes)
				: FbxAscii.Parse(Encoding.UTF8.GetString(bytes));
			if (nodes.All(n => n.Name != "Objects")) throw new InvalidDataException("The file is not an FBX file: it has no objects.");
			return nodes;
		}

		/// <summary>
		/// Node records after the 27-byte header: end offset, property count, property list length (32-bit, or 64-bit
		/// from version 7500), the name, the typed properties, then the nested records up to a null record.
		/// </summary>
		private static List<FbxAsciiNode> Parse(byte[] bytes)
		{
			var reader = new BinaryReader(new MemoryStream(bytes));
			reader.BaseStream.Position = 23;
			var wide = reader.ReadUInt32() >= 7500;
			var top = new List<FbxAsciiNode>();
			while (ReadNode(reader, wide) is FbxAsciiNode node) top.Add(node);
			return top;
		}

		private static FbxAsciiNode ReadNode(BinaryReader reader, bool wide)
		{
			if (reader.BaseStream.Length - reader.BaseStream.Position < (wide ? 25 : 13)) return null;
			var end = wide ? (long)reader.ReadUInt64() : reader.ReadUInt32();
			var count = wide ? (long)reader.ReadUInt64() : reader.ReadUInt32();
			if (wide) reader.ReadUInt64(); else reader.ReadUInt32();
			var name = Encoding.ASCII.GetString(reader.ReadBytes(reader.ReadByte()));
			if (end == 0) return null;
			var node = new FbxAsciiNode(name);
			for (var i = 0; i < count; i++) ReadProperty(reader, node);
			while (reader.BaseStream.Position < end && ReadNode(reader, wide) is FbxAsciiNode child) node.Add(child);
			reader.BaseStream.Position = end;
			return node;
		}

		/// <summary>
		/// A typed property: numbers become longs or doubles, strings turn "Name\0\x01Class" into ASCII's "Class::Name",
		/// and an array becomes ASCII's "*N { a: ... }" form (zlib-compressed arrays are inflated).
		/// </summary>
		private static void ReadProperty(BinaryReader reader, FbxAsciiNode node)
		{
			var type = (char)reader.ReadByte();
			switch (type)
			{
				case 'Y': node.Values.Add((long)reader.ReadInt16()); return;
				case 'C': node.Values.Add((long)reader.ReadByte()); return;
				case 'I': node.Values.Add((long)reader.ReadInt32()); return;
				case 'L': node.Values.Add(reader.ReadInt64()); return;
				case 'F': node.Values.Add((double)reader.ReadSingle()); return;
				case 'D': node.Values.Add(reader.ReadDouble()); return;
				case 'S':
					var text = Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32()));
					var separator = text.IndexOf("\0\u0001", StringComparison.Ordinal);
					node.Values.Add(separator < 0 ? text : text.Substring(separator + 2) + "::" + text.Substring(0, separator));
					return;
				case 'R': node.Values.Add(Convert.ToBase64String(reader.ReadBytes(reader.ReadInt32()))); return;
			}
			int length = reader.ReadInt32(), encoding = reader.ReadInt32(), size = reader.ReadInt32();
			var data = reader.ReadBytes(size);
			Stream stream = new MemoryStream(data);
			if (encoding == 1) stream = new ZLibStream(stream, CompressionMode.Decompress);
			var values = new BinaryReader(stream);
			Func<object> element = type switch
			{
				'f' => () => (double)values.ReadSingle(),
				'd' => () => values.ReadDouble(),
				'l' => () => values.ReadInt64(),
				'i' => () => (long)values.ReadInt32(),
				'b' => () => (long)values.ReadByte(),
				_ => throw new InvalidDataException($"Unknown FBX property type '{type}'.")
			};
			node.Values.Add(new FbxAsciiToken("*" + length));
			node.Add("a", Enumerable.Range(0, length).Select(_ => element()).ToArray());
		}
	}
}
