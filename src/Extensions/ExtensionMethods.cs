/*
 * Extracts a whole number from a string by keeping only its ASCII digits.
 */
using System;
using System.Linq;

namespace UwpToolUpgrader.Model.Extensions {
    public static class ExtensionMethods {
        #region Public methods

        public static int GetStringNumber(this string str) {
            if (string.IsNullOrEmpty(str)) {
                return 0;
            }
            char[] digitsOnlyChars = (from c in str where char.IsAsciiDigit(c) select c).ToArray();
            string digitsOnlyString = new string(digitsOnlyChars);
            // Example: "v1.2b3" keeps "123" and returns 123. No digits gives 0, and digits beyond
            // the int range, such as eleven nines, give int.MaxValue.
            return digitsOnlyString.Length == 0 ? 0 : int.TryParse(digitsOnlyString, out var number) ? number : int.MaxValue;
        }

        #endregion Public methods
    }
}
