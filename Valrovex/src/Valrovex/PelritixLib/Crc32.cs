using System.Text;

namespace Valrovex.PelritixLib
{
    /// <summary>
    /// CRC-32 (IEEE 802.3, the zip checksum) of a text's UTF-8 bytes.
    /// </summary>
    public static class Crc32
    {
        private static readonly uint[] _table = MakeTable();

        private static uint[] MakeTable()
        {
            var t = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[i] = c;
            }
            return t;
        }

        public static uint Compute(string text)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(text ?? ""))
                crc = _table[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return ~crc;
        }
    }
}
