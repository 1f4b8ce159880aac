/*
 * Static extension helpers that format bytes as spaced decimal or hex text, split a ushort into
 * little-endian bytes, convert between byte and char arrays element by element, join bools with
 * semicolons, and read a string array slot without throwing on a null or short array. Every
 * PrintAsDec and PrintAsHex overload ends in PrintAs, and the List overloads return an empty
 * string on null or empty input before copying to an array.
 */
using System.Collections.Generic;
using System.Linq;

namespace TORDABEX.CalviLia.Common
{

    public static class CommonExtensions
    {
        #region ushort
        /// <summary>
        /// Low byte first, so 0x1234 gives {0x34, 0x12}.
        /// </summary>
        public static byte[] GetBytes(this ushort x)
        {
            var bytes = new byte[2];
            bytes[0] = (byte)(x & 0xFF);
            bytes[1] = (byte)((x >> 8) & 0xFF);
            return bytes;
        }
        #endregion

        #region byte[]

        public static string PrintAsDec(this byte[] bytes)
        {
            return PrintAs(bytes, "d");
        }

        public static string PrintAsDec(this List<byte> bytes)
        {
            if (bytes == null || bytes.Count == 0) return "";
            return PrintAs(bytes.ToArray(), "d");
        }

        public static string PrintAsHex(this ushort s)
        {
            // Because of GetBytes' ordering, 0x1234 prints as "0x34 0x12 ".
            return PrintAsHex(GetBytes(s));
        }

        public static string PrintAsHex(this byte[] bytes)
        {
            return PrintAs(bytes, "x");
        }

        public static string PrintAsHex(this List<byte> bytes)
        {
            if (bytes == null || bytes.Count == 0) return "";
            return PrintAs(bytes.ToArray(), "x");
        }

        public static string PrintAs(this byte[] bytes, string format)
        {
            string res = "";
            if (bytes == null || bytes.Length == 0) return res;
            for (int i = 0; i < bytes.Length; i++)
            {
                // Only "x" gets two uppercase hex digits with a 0x prefix; any other format goes
                // straight to byte.ToString, and every entry, the last included, is followed by a
                // space.
                if (format == "x")
                    res += "0x" + bytes[i].ToString("X2") + " ";
                else
                    res += bytes[i].ToString(format) + " ";
            }
            return res;
        }

        public static char[] ToCharArray(this byte[] bytes)
        {
            char[] res = new char[bytes.Length];
            for (int i = 0; i < bytes.Length; i++)
                res[i] = (char)bytes[i];
            return res;
        }
        public static byte[] ToByteArray(this char[] chars)
        {
            byte[] res = new byte[chars.Length];
            for (int i = 0; i < chars.Length; i++)
                res[i] = (byte)chars[i];
            return res;
        }

        #endregion
        #region bool[]
        public static string ToSemicolonSeparatedArray(this bool[] array)
        {
            if (array == null) return "";
            string res = "";
            for (int i = 0; i < array.Length; i++)
            {
                // bool.ToString gives "True" or "False", so {true, false} yields "True;False".
                res = res + (i > 0 ? ";" : "") + array[i];
            }
            return res;
        }
        #endregion

        #region string
        public static void Get(this string[] array, int index, out string value)
        {
            if (array == null)
            {
                value = null;
                return;
            }
            // An index at or past the end yields null instead of throwing.
            if (array.Length < (index + 1))
            {
                value = null;
                return;
            }
            value = array[index];
        }
        #endregion

    }

}
