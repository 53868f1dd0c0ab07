using System.Runtime.CompilerServices;

namespace BelbeRio.Utility
{
    /// <summary>
    /// CRC-64 (ISO 3309 polynomial, reflected) over a byte buffer, continued from a seed
    /// </summary>
    public static class Crc64Hasing
    {
        private const ulong ISO3309_POLYNOMIAL = 0xD800000000000000;
        private static readonly ulong[] m_lTable = CreateTable(ISO3309_POLYNOMIAL);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ulong Compute(ulong lSeed, byte[] bBuffer)
        {
            ulong lHash = lSeed;
            foreach (byte b in bBuffer)
            {
                lHash = (lHash >> 8) ^ m_lTable[(b ^ lHash) & 0xff];
            }
            return lHash;
        }

        private static ulong[] CreateTable(ulong lPolynomial)
        {
            ulong[] lTable = new ulong[256];
            for (int i = 0; i < 256; i++)
            {
                ulong lEntry = (ulong)i;
                for (int j = 0; j < 8; j++)
                {
                    lEntry = (lEntry & 1) == 1 ? (lEntry >> 1) ^ lPolynomial : lEntry >> 1;
                }
                lTable[i] = lEntry;
            }
            return lTable;
        }
    }
}
