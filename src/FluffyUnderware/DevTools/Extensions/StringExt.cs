/*
 * Extension methods on strings: one turns "#RRGGBB" or "#RRGGBBAA" text into a Unity Color, and
 * two remove a given prefix or suffix when it is present. By default the prefix and suffix checks
 * ignore case under the current culture. Each method stands alone.
 */
using System;
using UnityEngine;

namespace FluffyUnderware.DevTools.Extensions
{
    public static class StringExt
    {
        /// <summary>
        /// Converts Html string to Color (alpha is 1 if not given)
        /// </summary>
        public static Color ColorFromHtml(this string hexString)
        {
            // Any string shorter than 9 characters gets "FF" appended, so "#FF8000" becomes
            // "#FF8000FF" and is fully opaque. Strings of other lengths fail the next check and
            // give white.
            if ((hexString.Length < 9))
                hexString += "FF";

            if (hexString.StartsWith("#") && (hexString.Length == 9))
            {
                Int32[] _col = new Int32[4];
                try
                {
                    // Each pair of hex digits becomes 0–255 and is divided by 255, so "80" gives
                    // 128 and about 0.502. Non-hex digits throw, and the catch returns white.
                    _col[0] = Int32.Parse(hexString.Substring(1, 2), System.Globalization.NumberStyles.HexNumber);
                    _col[1] = Int32.Parse(hexString.Substring(3, 2), System.Globalization.NumberStyles.HexNumber);
                    _col[2] = Int32.Parse(hexString.Substring(5, 2), System.Globalization.NumberStyles.HexNumber);
                    _col[3] = Int32.Parse(hexString.Substring(7, 2), System.Globalization.NumberStyles.HexNumber);
                    return new Color(_col[0] / 255f, _col[1] / 255f, _col[2] / 255f, _col[3] / 255f);
                }
                catch
                {
                    return Color.white;
                }
            }
            else
                return Color.white;
        }

        /// <summary>
        /// Only one leading copy of trim is removed; if s does not start with it, s is returned
        /// unchanged.
        /// </summary>
        public static string TrimStart(this string s, string trim, StringComparison compare=StringComparison.CurrentCultureIgnoreCase)
        {
            if (s.StartsWith(trim, compare))
                return s.Substring(trim.Length);
            else
                return s;
        }

        public static string TrimEnd(this string s, string trim, StringComparison compare=StringComparison.CurrentCultureIgnoreCase)
        {
            if (s.EndsWith(trim, compare))
                return s.Substring(0, s.Length - trim.Length);
            else
                return s;
        }
    }
}
