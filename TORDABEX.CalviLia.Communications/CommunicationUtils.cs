/*
 * Extension methods that read a response payload held as a byte list, addressing bytes by 1-based
 * position, as a single byte, a sub-range, bit arrays or fixed-width ASCII strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace TORDABEX.CalviLia.Communications
{
    public static class CommunicationUtils
    {
        /// <summary>
        /// Positions are 1-based: GetByte(1) returns the element at index 0.
        /// </summary>
        public static byte GetByte(this List<byte> bytes, int fromByteNumber)
        {
            return bytes[fromByteNumber - 1];
        }

        public static List<byte> GetBytes(this List<byte> bytes, int fromByteNumber, int count)
        {
            return bytes.GetRange(fromByteNumber - 1, count);
        }

        public static BitArray GetBitsFromByte(this List<byte> bytes, int fromByteNumber)
        {
            return bytes.GetBitsFromBytes(fromByteNumber, 1);
        }

        /// <summary>
        /// BitArray puts the least significant bit of the first byte at index 0, so bit k of byte n
        /// is at index (n - first) * 8 + k.
        /// </summary>
        public static BitArray GetBitsFromBytes(this List<byte> bytes, int fromByteNumber, int count)
        {
            return new BitArray(bytes.GetBytes(fromByteNumber, count).ToArray());
        }

        public static BitArray GetBitsFromBytes(this List<byte> bytes)
        {
            return bytes.GetBitsFromBytes(1, bytes.Count);
        }

        /// <summary>
        /// Splits the list into fixed-width fields and drops any leftover tail: 50 bytes at 16 per
        /// string give 3 strings, and the last 2 bytes are ignored.
        /// </summary>
        public static string[] ParseStrings(this List<byte> bytes, int bytesPerString)
        {
            int quantityOfItems = bytes.Count / bytesPerString;
            string[] result = new string[quantityOfItems];
            for (int i = 0; i < quantityOfItems; i++)
            {
                int index = i * bytesPerString + 1;
                List<byte> itemBytes = bytes.GetBytes(index, bytesPerString);
                result[i] = itemBytes.TrimFromFirstZero();
            }
            return result;
        }

        /// <summary>
        /// Decodes as ASCII and splits on the zero character held by new char[1], discarding empty
        /// pieces. Leading zeros are therefore skipped, and an empty or all-zero field yields null
        /// rather than an empty string.
        /// </summary>
        public static string TrimFromFirstZero(this List<byte> bytes)
        {
            string[] split = Encoding.ASCII.GetString(bytes.ToArray()).Split(new char[1], StringSplitOptions.RemoveEmptyEntries);
            if (split != null && split.Length > 0)
            {
                return split[0];
            }
            return null;
        }
    }
}
