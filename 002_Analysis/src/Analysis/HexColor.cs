using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Analysis
{
    public class HexColor
    {
        /// <summary>
        /// 16777215 is 0xFFFFFF, the largest 24-bit RGB value. Anything above it needs 8 hex
        /// digits.
        /// </summary>
        private const uint MaxRgbValue = 16777215u;
        private const uint MaxIntValue = 2147483647u;
        /// <summary>
        /// 1 and 0 are refused both by ParseHex and by the constructor.
        /// </summary>
        private const int FirstReservedValue = 1;
        private const int SecondReservedValue = 0;

        // shorthand representation
        private static Regex hexRegShort = new Regex("^#[0-9A-F]{3}$");
        
        // triplet representation
        private static Regex hexRegTriplet = new Regex("^#[0-9A-F]{6}$");

        /// <summary>
        /// Values that can not be used as a color.
        /// </summary>
        public static int[] ReservedValues = new int[] { FirstReservedValue, SecondReservedValue };

        /// <summary>
        /// Try to convert the string value to a color value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static HexColor ParseHex(string value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (String.Empty.Equals(value))
                throw new ArgumentException("value");

            // Upper-cased first because both patterns match only A-F.
            value = value.ToUpper();

            // A format failure and a reserved-value failure use different DisplayModes.
            if (!IsValidFormat(value))
                throw new DetailedException("The value " + value + " is not a valid color.", DisplayMode.Compact);

            // extract int
            int tempValue = ExtractHexValue(value);

            if (ReservedValues.Contains(tempValue))
                throw new DetailedException("The value " + value + " is not a valid color.", DisplayMode.Expanded);

            // save value
            HexColor clInt = new HexColor(tempValue);
            return clInt;
        }

        /// <summary>
        /// Extract the hex integer value from a string.
        /// </summary>
        /// <param name="value">The string value to extract the integer from stored as hex.</param>
        /// <returns>The stored integer value.</returns>
        private static int ExtractHexValue(string value)
        {
            int tempValue;
            // The leading '#' is skipped, because HexNumber does not accept that prefix. When
            // parsing fails, a plain Exception is thrown, not an ArgumentException.
            bool success = int.TryParse(value.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out tempValue);
            if (!success)
                throw new Exception("Could not parse hex value: " + value + ".");
            return tempValue;
        }

        /// <summary>
        /// Validate if the value is a hex color.
        /// Accepts 3 chars such as #FFF - #ABC, and 6 chars up to #FFFFFF.
        /// </summary>
        /// <param name="value">The string representation of a Hex color value</param>
        /// <returns>True, if the hex value is valid, false otherwise.</returns>
        public static bool IsValidFormat(string value)
        {
            // Three-digit forms are accepted as they stand; no range check is made.
            if (hexRegShort.IsMatch(value))
                return true;

            if (hexRegTriplet.IsMatch(value))
            {
                int hexValue = ExtractHexValue(value);

                // A six-digit value is at most 0xFFFFFF, so every six-digit value is accepted.
                if (hexValue <= MaxRgbValue)
                    return true;

                return false;
            }
            return false;
        }

        private int intColor;

        public HexColor(int intColor)
        {
            // Negative values are refused, so Hex never formats a sign-extended value.
            if (intColor < 0)
                throw new ArgumentException("Color should be greater than 0 for input: " + intColor + ".");

            if (ReservedValues.Contains(intColor))
                throw new ArgumentException("The value " + intColor + " is not a valid color.");

            this.intColor = intColor;
        }

        /// <summary>
        /// Returns a string representation of the color value.
        /// 
        /// Ex. #AABBCC
        /// Ex. #F3F3F5
        /// 
        /// </summary>
        /// <returns></returns>
        public string Hex
        {
            get
            {
                string hex;
                // Example: 255 gives "#0000FF", and 16777216 gives "#01000000".
                if (intColor <= MaxRgbValue)
                    hex = string.Format("#{0:X6}", intColor);
                else
                    hex = string.Format("#{0:X8}", intColor);
                return hex;
            }
        }

        /// <summary>
        /// Gets the int color representation.
        /// </summary>
        public int Value
        {
            get
            {
                return intColor;
            }
        }

        public bool IsAboveMax
        {
            get
            {
                // IsAboveMax and IsWithinRange are always opposites.
                return intColor > MaxRgbValue;
            }
        }

        public bool IsWithinRange
        {
            get
            {
                return intColor <= MaxRgbValue;
            }
        }

        public override string ToString()
        {
            return Hex;
        }

        public override bool Equals(object obj)
        {
            // A null argument fails the type test, so it returns false.
            if (!(obj is HexColor))
                return false;

            HexColor other = (HexColor)obj;
            return intColor.Equals(other.intColor);
        }

        public override int GetHashCode()
        {
            return intColor.GetHashCode();
        }
    }
}
