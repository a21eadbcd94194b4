/*
 * The coder's table, pending match and bit buffer live in fields, so one instance codes a stream
 * across any number of Compress calls, followed by a single GetCompressionRemainder. Expand keeps
 * all its state in locals and starts from the 256 single-byte entries.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace bravaNia.Utils
{
    /// <summary>
    /// LZW coder for the sync packets (clsPacker). Codes are written most significant bit first; a code is
    /// 9 bits wide and grows by one bit whenever the table outgrows it, up to 16 bits, after which the table
    /// stays as it is. Compress codes its input and keeps the last match and the unfinished byte back;
    /// GetCompressionRemainder writes them out. Expand takes both parts together and restores the input.
    /// </summary>
    public class LZW
    {
        private const int MaxBits = 16;
        private const int MaxCodes = 1 << MaxBits;

        private Dictionary<int, int> table = new Dictionary<int, int>();
        private int nextCode = 256;
        /// <summary>
        /// -1 means no match is pending; otherwise this holds the code of the longest match so far.
        /// </summary>
        private int current = -1;
        private int bitBuffer = 0;
        private int bitCount = 0;

        public byte[] Compress(byte[] data)
        {
            MemoryStream output = new MemoryStream();
            foreach (byte b in data)
            {
                if (current < 0)
                {
                    current = b;
                    continue;
                }
                // A prefix code below 65536 shifted past one byte gives a unique key for each pair
                // of prefix and next byte.
                int key = (current << 8) | b;
                int code;
                if (table.TryGetValue(key, out code))
                {
                    current = code;
                    continue;
                }
                // The code is written at the width for nextCode before the new entry is added;
                // Expand reaches the same width by counting one table step per code it reads.
                WriteCode(output, current);
                // Once 65536 codes exist, no entries are added, but matching against the full
                // table goes on.
                if (nextCode < MaxCodes)
                {
                    table[key] = nextCode++;
                }
                current = b;
            }
            return output.ToArray();
        }

        public byte[] GetCompressionRemainder()
        {
            MemoryStream output = new MemoryStream();
            if (current >= 0)
            {
                WriteCode(output, current);
                current = -1;
            }
            if (bitCount > 0)
            {
                // The last partial byte is padded with zero bits on the right; fewer than 8 pad
                // bits can never fill a 9-bit code, so Expand drops them.
                output.WriteByte((byte)(bitBuffer << (8 - bitCount)));
                bitBuffer = 0;
                bitCount = 0;
            }
            return output.ToArray();
        }

        public byte[] Expand(byte[] data)
        {
            MemoryStream output = new MemoryStream();
            List<byte[]> entries = new List<byte[]>();
            for (int i = 0; i < 256; i++)
            {
                entries.Add(new byte[] { (byte)i });
            }
            // the coder's table size when it wrote the code being read
            int coderNext = 256;
            byte[] previous = null;
            int buffer = 0;
            int count = 0;
            int pos = 0;
            while (true)
            {
                int width = CodeWidth(coderNext);
                while (count < width && pos < data.Length)
                {
                    buffer = (buffer << 8) | data[pos++];
                    count += 8;
                }
                if (count < width)
                {
                    break;
                }
                // Takes the top width bits of the buffer and keeps the rest for the next code.
                int code = (buffer >> (count - width)) & ((1 << width) - 1);
                count -= width;
                buffer &= (1 << count) - 1;

                byte[] entry;
                if (code < entries.Count)
                {
                    entry = entries[code];
                }
                else if (code == entries.Count && previous != null)
                {
                    entry = new byte[previous.Length + 1];
                    previous.CopyTo(entry, 0);
                    entry[previous.Length] = previous[0];
                }
                else
                {
                    throw new InvalidDataException("Invalid LZW code " + code + ".");
                }
                // Entries are added one code late, from the previous entry plus this entry's first
                // byte, which rebuilds the coder's table.
                if (previous != null && entries.Count < MaxCodes)
                {
                    byte[] added = new byte[previous.Length + 1];
                    previous.CopyTo(added, 0);
                    added[previous.Length] = entry[0];
                    entries.Add(added);
                }
                output.Write(entry, 0, entry.Length);
                previous = entry;
                if (coderNext < MaxCodes)
                {
                    coderNext++;
                }
            }
            return output.ToArray();
        }

        /// <summary>
        /// Gives 9 bits below 512 entries, 10 below 1024, and so on, capped at 16.
        /// </summary>
        private static int CodeWidth(int tableSize)
        {
            int width = 9;
            while (width < MaxBits && tableSize >= (1 << width))
            {
                width++;
            }
            return width;
        }

        private void WriteCode(Stream output, int code)
        {
            int width = CodeWidth(nextCode);
            bitBuffer = (bitBuffer << width) | code;
            bitCount += width;
            while (bitCount >= 8)
            {
                output.WriteByte((byte)(bitBuffer >> (bitCount - 8)));
                bitCount -= 8;
            }
            // Keeps only the fewer than 8 bits not yet written, so the buffer stays within 23
            // bits.
            bitBuffer &= (1 << bitCount) - 1;
        }
    }
}
