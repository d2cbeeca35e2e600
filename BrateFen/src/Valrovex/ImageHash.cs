using System;

namespace Valrovex
{
    /// <summary>
    /// Perceptual hash of the 32x32 gray regions that PrepareImageForHash cuts: the 8x8 lowest
    /// frequencies of the region's discrete cosine transform, one bit per coefficient set when it
    /// is above their median. Alike images give hashes a small Hamming distance apart.
    /// </summary>
    public class ImageHash
    {
        const int LowSize = 8;

        /// <summary>
        /// data is [row, column, channel]; only channel 0 is read.
        /// </summary>
        public static ulong PerceptualHash(byte[,,] data)
        {
            int rows = data.GetLength(0);
            int cols = data.GetLength(1);
            double[,] cosRows = CosTable(rows);
            double[,] cosCols = CosTable(cols);

            // DCT-II along the columns of each row, then along the rows, kept to the low 8x8.
            double[,] rowPass = new double[rows, LowSize];
            for (int y = 0; y < rows; y++)
                for (int v = 0; v < LowSize; v++)
                {
                    double s = 0;
                    for (int x = 0; x < cols; x++)
                        s += data[y, x, 0] * cosCols[v, x];
                    rowPass[y, v] = s;
                }
            double[] low = new double[LowSize * LowSize];
            for (int u = 0; u < LowSize; u++)
                for (int v = 0; v < LowSize; v++)
                {
                    double s = 0;
                    for (int y = 0; y < rows; y++)
                        s += rowPass[y, v] * cosRows[u, y];
                    low[u * LowSize + v] = s;
                }

            double[] sorted = (double[])low.Clone();
            Array.Sort(sorted);
            double median = (sorted[31] + sorted[32]) / 2.0;

            ulong hash = 0;
            for (int i = 0; i < low.Length; i++)
                if (low[i] > median)
                    hash |= 1UL << i;
            return hash;
        }

        /// <summary>
        /// Number of bits that differ, 0 to 64.
        /// </summary>
        public static uint HammingDistance(ulong hash1, ulong hash2)
        {
            ulong x = hash1 ^ hash2;
            uint count = 0;
            while (x != 0)
            {
                x &= x - 1;
                count++;
            }
            return count;
        }

        static double[,] CosTable(int n)
        {
            double[,] t = new double[LowSize, n];
            for (int k = 0; k < LowSize; k++)
                for (int i = 0; i < n; i++)
                    t[k, i] = Math.Cos(Math.PI * k * (2 * i + 1) / (2.0 * n));
            return t;
        }
    }
}
