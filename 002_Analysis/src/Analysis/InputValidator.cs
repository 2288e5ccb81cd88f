using System.Globalization;
using System.Linq;

namespace Analysis
{
    /// <summary>
    /// What a check found in a respondent-list value: none at all, only white space, or a value.
    /// </summary>
    public enum HeaderMatchState
    {
        Missing = 0,
        Empty = 1,
        Reserved = 2,
    }

    /// <summary>
    /// The comma-separated number lists of CountDistribution and the value checks of the
    /// respondent-list validator.
    /// </summary>
    public static class InputValidator
    {
        public static string ToSeparatedString(int[] values)
        {
            return string.Join(",", values.Select(value => value.ToString(CultureInfo.InvariantCulture)));
        }

        public static string ToSeparatedString(double[] values)
        {
            return string.Join(",", values.Select(value => value.ToString(CultureInfo.InvariantCulture)));
        }

        public static string[] SplitValues(string values)
        {
            return values.Split(',');
        }

        /// <summary>
        /// A custom header name, custom property or group name must hold a value.
        /// </summary>
        public static bool CheckCustomValue(string value, ref HeaderMatchState state)
        {
            state = StateOf(value);
            return state == HeaderMatchState.Reserved;
        }

        /// <summary>
        /// A first name, last name or user ID may be absent, but not blank; state tells which.
        /// </summary>
        public static bool CheckStandardValue(string value, ref HeaderMatchState state)
        {
            state = StateOf(value);
            return state != HeaderMatchState.Empty;
        }

        private static HeaderMatchState StateOf(string value)
        {
            if (value == null)
                return HeaderMatchState.Missing;
            if (value.Trim().Length == 0)
                return HeaderMatchState.Empty;
            return HeaderMatchState.Reserved;
        }
    }
}
