/*
 * Extension methods for strings and string arrays. They format an array as a braced,
 * comma-separated list, strip one or several characters, and test a string against several
 * prefixes or suffixes. Others replace null or empty with a placeholder, or change the case of the
 * first character. Each method is independent and keeps no state; the only shared values are the
 * constants used by the array formatter.
 */
using System;
using System.Text;

namespace Valmevia
{
    public static class StringExtension
    {
        /// <summary>
        /// Text written in place of a null array or a null element, so nulls show up visibly in the
        /// output.
        /// </summary>
        public static readonly string NullString = "(null)";
        const string kArraySeperator = ", ";
        const string kArrayStart = "{ ";
        const string kArrayEnd = " }";

        /// <summary>
        /// 不做检查运行, 用于输出一个数组.
        /// 空返回null字符串.
        /// 输出形如{ a, b, "", d }
        /// </summary>
        public static string ToArrayString(this string[] array)
        {
            if (array == null) return NullString;
            int len = array.Length;
            // Capacity estimate: 16 for the braces, three per element for separators, plus each
            // element's length; for { "ab", null } that is 16 + 6 + 2 = 24. It only presizes the
            // builder and never limits the output.
            int cap = 16 + len * 3;

            for (int i = 0; i < len; ++i)
                cap += array[i] != null ? array[i].Length : 0;

            var builder = new StringBuilder(cap);

            builder.Append(kArrayStart);

            for (int i = 0; i < len; ++i)
            {
                builder.Append(array[i] ?? NullString);

                // No separator follows the last element: an empty array yields "{  }" and { "a",
                // null } yields "{ a, (null) }".
                if (i != len - 1)
                    builder.Append(kArraySeperator);
            }

            builder.Append(kArrayEnd);
            return builder.ToString();
        }

        /// <summary>
        /// 删除某个字符
        /// </summary>
        public static string RemoveChar(this string str, char c)
        {
            // Null and empty input both return string.Empty, never null.
            if (string.IsNullOrEmpty(str))
                return string.Empty;

            int len = str.Length;
            int newStart = 0;
            // The buffer is sized to the input, the most that can survive; newStart counts kept
            // characters, so "a b c" with ' ' keeps 3 and returns "abc".
            char[] newChars = new char[len];

            for (int i = 0; i < len; ++i)
            {
                if (str[i] != c)
                    newChars[newStart++] = str[i];
            }

            if (newStart == 0) // 长度等于0
                return string.Empty;

            // 这句不能为newLen = 0, 前面已经判断
            return new string(newChars, 0, newStart);
        }

        /// <summary>
        /// 删除某个字符
        /// </summary>
        public static string RemoveChars(this string str, char[] cs)
        {
            if (string.IsNullOrEmpty(str))
                return string.Empty;

            int len = str.Length;
            int newStart = 0;
            // cs must not be null; an empty cs removes nothing and returns a copy of the input.
            int charsLen = cs.Length;
            char[] newChars = new char[len];

            for (int i = 0; i < len; ++i)
            {
                bool bFind = false;
                for (int j = 0; j < charsLen; ++j)
                {
                    if (str[i] == cs[j])
                    {
                        bFind = true;
                        break;
                    }
                }

                if (bFind)
                    continue;

                newChars[newStart++] = str[i];
            }

            if (newStart == 0) // 长度等于0
                return string.Empty;

            // 这句不能为newLen = 0, 前面已经判断
            return new string(newChars, 0, newStart);
        }

        /// <summary>
        /// 删除空格
        /// </summary>
        public static string RemoveWhitespace(this string str)
        {
            return RemoveChar(str, ' ');
        }

        public static bool StartsWith(this string str, string[] args)
        {
            for (int i = 0, iMax = args.Length; i < iMax; ++i)
            {
                // Uses the single-argument StartsWith, which is culture-sensitive; returns true at
                // the first matching prefix and false for an empty args.
                if (str.StartsWith(args[i]))
                {
                    return true;
                }
            }

            return false;
        }

        public static bool EndsWith(this string str, string[] args, StringComparison comparison)
        {
            for (int i = 0, iMax = args.Length; i < iMax; ++i)
            {
                if (str.EndsWith(args[i], comparison))
                {
                    return true;
                }
            }

            return false;
        }
        public static string ToDescription(this string str)
        {
            // Null and empty both map to the placeholder "(Empty)"; any other string is returned
            // as is.
            return string.IsNullOrEmpty(str) ? "(Empty)" : str;
        }
        public static string ToTitleLower(this string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }

            // A first character that is already lower case returns the input unchanged; otherwise
            // char.ToLower rebuilds the string, so "Name" becomes "name" and a non-letter first
            // character yields an equal new string.
            if (char.IsLower(str, 0))
            {
                return str;
            }

            return char.ToLower(str[0]) + str.Substring(1);
        }

        public static string ToTitleUpper(this string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }

            // Same rule as ToTitleLower with upper case, so "name" becomes "Name".
            if (char.IsUpper(str, 0))
            {
                return str;
            }

            return char.ToUpper(str[0]) + str.Substring(1);
        }
    }
}
