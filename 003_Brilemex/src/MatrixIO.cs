/*
 * Writes a 2D double array to a binary stream as row count and column count (both Int32) followed
 * by every element in row-major order, and reads that same layout back.
 */
using System.IO;

namespace Brilemex
{
    public static class MatrixIO
    {
        public static double[,] ReadMatrix(BinaryReader reader)
        {
            // The first Int32 read is the row count and the second is the column count, because C#
            // evaluates these arguments left to right.
            var array = new double[reader.ReadInt32(), reader.ReadInt32()];
            for (int r = 0; r < array.GetLength(0); r++)
            {
                for (int c = 0; c < array.GetLength(1); c++)
                {
                    array[r, c] = reader.ReadDouble();
                }
            }

            return array;
        }

        public static void WriteMatrix(BinaryWriter writer, double[,] array)
        {
            writer.Write(array.GetLength(0));
            writer.Write(array.GetLength(1));
            for (int r = 0; r < array.GetLength(0); r++)
            {
                for (int c = 0; c < array.GetLength(1); c++)
                {
                    writer.Write(array[r, c]);
                }
            }
        }
    }
}
