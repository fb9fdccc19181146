/*
 * Validates and filters strings by their UTF-8 form, one user-perceived character at a time.
 * Length counts text elements with StringInfo, and GetByteCodeAt returns the UTF-8 bytes of one
 * element. IsValid accepts or rejects an element from its leading byte, or from its first two
 * bytes when the lead is 0xC2. IsValidString stops at the first rejected element, while
 * StripUnkownChars keeps only the accepted ones.
 */
using System.Globalization;
using System.Text;
using System;

namespace TORVATRA.Game.Touken.Util
{
    public class StringUtil
    {
        /// <summary>
        /// 1バイト文字、ひらがな、カタカナチェック
        /// </summary>
        public static bool IsValidString(string str)
        {
            // Iterates text elements rather than chars, so a surrogate pair or a
            // base-plus-combining sequence is checked as one unit. An empty string returns true.
            int length = Length(str);

            for (int i = 0; i < length; ++i)
            {
                byte[] codepoint = GetByteCodeAt(str, i);

                if (!IsValid(codepoint))
                    return false;
            }
            return true;
        }

        public static string StripUnkownChars(string str)
        {
            StringBuilder res = new StringBuilder();
            StringInfo info = new StringInfo(str);

            int length = Length(str);

            for (int i = 0; i < length; ++i)
            {
                string ch = info.SubstringByTextElements(i, 1);
                byte[] codepoint = GetByteCodeAt(str, i);

                if (IsValid(codepoint))
                {
                    res.Append(ch);
                }
            }
            return res.ToString();
        }

        public static bool IsValid(byte[] bytes)
        {
            // Single bytes from 0x20 through 0x7D pass; control bytes below 0x20 and the bytes
            // 0x7E and 0x7F fall through to false.
            if (0x20 <= bytes[0] && bytes[0] <= 0x7d)
            {
                return true;
            }

            // 0xC2 leads a two-byte sequence, so only the listed second bytes are accepted.
            if (bytes[0] == (byte)0xc2)
            {
                if (bytes[1] == (byte)0xa7 ||
                    bytes[1] == (byte)0xa8 ||
                    bytes[1] == (byte)0xb0 ||
                    bytes[1] == (byte)0xb1 ||
                    bytes[1] == (byte)0xb4 ||
                    bytes[1] == (byte)0xb6 ||
                    bytes[1] == (byte)0xd7 ||
                    bytes[1] == (byte)0xf7
                    )
                {
                    return true;
                }
            }

            if (bytes[0] == (byte)0xe2)
            {
                if (0x80 <= bytes[1] && bytes[1] <= 99)
                {
                    return true;
                }
            }

            // Together with the range further down, every lead byte from 0xE1 to 0xEF is accepted.
            // Four-byte leads, 0xF0 and above, are rejected.
            if (0xe3 <= bytes[0] && bytes[0] <= 0xe6)
            {
                return true;
            }

            if (0xe8 <= bytes[0] && bytes[0] <= 0xef)
            {
                return true;
            }

            // マルチバイト文字
            //（禁則対応での暗黙対応との為追加）
            if (0xe1 <= bytes[0] && bytes[0] <= 0xec)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// 文字数カウント
        /// </summary>
        public static int Length(string str)
        {
            // Counts text elements, so a string holding one surrogate pair has a Length of 1 even
            // though its .Length is 2.
            var st = new StringInfo(str);
            return st.LengthInTextElements;
        }

        public static byte[] GetByteCodeAt(string str, int at)
        {
            StringInfo info = new StringInfo(str);
            string ch = info.SubstringByTextElements(at, 1);

            // A new StringInfo is built on every call. at must be below Length, or
            // SubstringByTextElements throws.
            return System.Text.Encoding.UTF8.GetBytes(ch);
        }

        public static string Byte2String(byte[] bytes)
        {
            // Returns uppercase hex pairs joined by hyphens, e.g. {0x41, 0x42} gives "41-42".
            return BitConverter.ToString(bytes);
        }
    }
}
