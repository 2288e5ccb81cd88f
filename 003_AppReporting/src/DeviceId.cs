using System;

namespace App.Reporting
{
    /// <summary>
    /// The id of a device that answers (a phone of Response Live, a remote pad): one string, read
    /// as Value, Id or SerialNumber. Two ids are equal when their strings are.
    /// </summary>
    public class DeviceId
    {
        private readonly string value;

        private DeviceId(string value)
        {
            this.value = value;
        }

        /// <summary>
        /// Throws ArgumentException for null or empty text.
        /// </summary>
        public static DeviceId Parse(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentException("A device id must not be empty");
            }
            return new DeviceId(text);
        }

        public static DeviceId FromString(string text)
        {
            return Parse(text);
        }

        public string Value
        {
            get { return value; }
        }

        public string Id
        {
            get { return value; }
        }

        public string SerialNumber
        {
            get { return value; }
        }

        public override bool Equals(object obj)
        {
            DeviceId other = obj as DeviceId;
            return other != null && string.Equals(value, other.value, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value;
        }
    }
}
