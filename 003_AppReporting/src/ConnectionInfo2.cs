/*
 * Immutable display details for a connection: colour, size, name and description. The constructor
 * checks that the colour is within 1 to 0xFFFFFF and that width and height are positive. Name and
 * description are stored unchecked and may be null.
 */
using System;

namespace App.Reporting
{
    public class ConnectionInfo2
    {
        /// <summary>
        /// Equals 0xFFFFFF, the largest value that ColorHex's six hex digits can show.
        /// </summary>
        private const uint MaxColor = 16777215u;

        private int _color;
        private int _width;
        private int _height;
        private string _name;
        private string _description;

        public ConnectionInfo2(int color, int width, int height, string name, string description)
        {
            // Zero is rejected along with negative values, so a colour of 0 cannot be stored.
            if (color <= 0)
            {
                throw new ArgumentException("Color value " + color + " must be greater than zero.");
            }

            // The int is widened to long for the comparison with the uint, so it is exact. For
            // example, 16777216 fails with "(0x1000000)" in the message.
            if (color > MaxColor)
            {
                throw new ArgumentException(string.Concat("Color value ", color, " (", string.Format("0x{0:X}", color), ") exceeds the maximum of ", MaxColor, "."));
            }

            if (width <= 0)
            {
                throw new ArgumentException("Width " + width + " must be greater than zero.");
            }

            if (height <= 0)
            {
                throw new ArgumentException("Height " + height + " must be greater than zero.");
            }

            _color = color;
            _width = width;
            _height = height;
            _name = name;
            _description = description;
        }

        public int ColorValue
        {
            get { return _color; }
        }

        public string ColorHex
        {
            get
            {
                // X6 pads to six uppercase hex digits, so 255 gives "#0000FF".
                return string.Format("#{0:X6}", _color);
            }
        }

        public int Width
        {
            get { return _width; }
        }

        public int Height
        {
            get { return _height; }
        }

        /// <summary>
        /// The receiver's serial number, which SessionClient reads from the hub and keeps as the
        /// colour value: six hex digits, as ColorHex shows them.
        /// </summary>
        public string DeviceLinkSerial
        {
            get { return _color.ToString("X6"); }
        }

        public string Name
        {
            get { return _name; }
        }

        public string Description
        {
            get { return _description; }
        }
    }
}
