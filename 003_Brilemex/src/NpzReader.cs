/*
 * Loads one float array from a NumPy .npz zip archive by finding the named .npy entry and parsing
 * it. ReadNpyArray checks the magic bytes and reads a header length whose size depends on the
 * version. It then scans the ASCII header text for the dtype and shape before reading the raw
 * data, and float64 data is narrowed to float.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Brilemex
{
    public static class NpzReader
    {
        public static float[] ReadNpzArray(string path, string name, out int[] shape)
        {
            using var stream = File.OpenRead(path);
            using var zipFile = new ZipArchive(stream, ZipArchiveMode.Read);
            // Accepts the name with or without the suffix, so "weights" and "weights.npy" both
            // look up "weights.npy".
            var entryName = name.EndsWith(".npy") ? name : name + ".npy";
            var entry = zipFile.GetEntry(entryName) ??
                        throw new FileNotFoundException($"Array {entryName} not found in {path}");
            using var entryStream = entry.Open();
            return ReadNpyArray(entryStream, out shape);
        }

        public static float[] ReadNpyArray(Stream stream, out int[] shape)
        {
            // leaveOpen keeps the caller's stream open; the zip entry stream is disposed by its
            // own using in ReadNpzArray.
            using var reader = new BinaryReader(stream, Encoding.ASCII, leaveOpen: true);

            byte[] magic = reader.ReadBytes(6);
            if (magic.Length < 6 || magic[0] != 0x93
                                 || magic[1] != (byte)'N'
                                 || magic[2] != (byte)'U'
                                 || magic[3] != (byte)'M'
                                 || magic[4] != (byte)'P'
                                 || magic[5] != (byte)'Y')
                throw new Exception("Invalid NPY magic string");

            byte major = reader.ReadByte();
            byte minor = reader.ReadByte();

            int headerLen;
            // Version 1 stores the header length as a 2-byte little-endian integer and version 2
            // as 4 bytes; any other version throws.
            switch (major)
            {
                case 1:
                    headerLen = reader.ReadUInt16();
                    break;
                case 2:
                    headerLen = (int)reader.ReadUInt32();
                    break;
                default:
                    throw new Exception($"Unsupported NPY version: {major}.{minor}");
            }

            byte[] headerBytes = reader.ReadBytes(headerLen);
            string header = Encoding.ASCII.GetString(headerBytes);

            // The dtype is found by substring match, and keys in either single or double quotes
            // are accepted.
            bool isF32 = header.Contains("'descr': '<f4'") || header.Contains("\"descr\": \"<f4\"");
            bool isF64 = header.Contains("'descr': '<f8'") || header.Contains("\"descr\": \"<f8\"");
            if (!isF32 && !isF64)
            {
                throw new Exception("Only little-endian float32 (<f4) or float64 (<f8) is supported. Header: " +
                                    header);
            }

            int shapeStart = header.IndexOf("'shape': (", StringComparison.Ordinal);
            if (shapeStart == -1) shapeStart = header.IndexOf("\"shape\": (", StringComparison.Ordinal);
            if (shapeStart == -1) throw new Exception("Shape not found in header");

            shapeStart = header.IndexOf("(", shapeStart, StringComparison.Ordinal) + 1;
            int shapeEnd = header.IndexOf(")", shapeStart, StringComparison.Ordinal);
            string shapeStr = header.Substring(shapeStart, shapeEnd - shapeStart);

            // Splitting on commas and spaces with empty entries removed turns "(3, 4)" into [3, 4]
            // and "(5,)" into [5]. It turns "()" into an empty shape whose element count stays 1.
            string[] dimsStr = shapeStr.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            shape = new int[dimsStr.Length];
            for (int i = 0; i < dimsStr.Length; i++)
            {
                shape[i] = int.Parse(dimsStr[i]);
            }

            int totalElements = 1;
            foreach (int dim in shape) totalElements *= dim;

            var result = new float[totalElements];

            if (isF32)
            {
                byte[] rawData = reader.ReadBytes(totalElements * 4);
                // If the stream ends early, ReadBytes returns fewer bytes and the copy length
                // follows them, so the rest of the result stays zero.
                Buffer.BlockCopy(rawData, 0, result, 0, rawData.Length);
            }
            else // isF64
            {
                byte[] rawData = reader.ReadBytes(totalElements * 8);
                var doubleArr = new double[totalElements];
                Buffer.BlockCopy(rawData, 0, doubleArr, 0, rawData.Length);
                for (int i = 0; i < totalElements; i++)
                    result[i] = (float)doubleArr[i];
            }

            return result;
        }
    }
}
