namespace App.Reporting
{
        /// <summary>
        /// Each member is a single bit, so values combine with bitwise OR; the highest is bit 30,
        /// which keeps every combination a positive Int32 with no [Flags] attribute.
        /// </summary>
        public enum Capabilities
        {
            None = 0,
            Bit0 = 1,
            Bit1 = 2,
            Bit2 = 4,
            Bit3 = 8,
            Bit4 = 16,
            Bit5 = 32,
            Bit6 = 64,
            Bit7 = 128,
            Bit8 = 256,
            Bit9 = 512,
            Bit10 = 1024,
            Bit11 = 2048,
            Bit12 = 4096,
            Bit13 = 8192,
            Bit14 = 16384,
            Bit15 = 32768,
            Bit16 = 65536,
            Bit17 = 131072,
            Bit18 = 262144,
            Bit19 = 524288,
            Bit20 = 1048576,
            Bit21 = 2097152,
            Bit22 = 4194304,
            Bit23 = 8388608,
            Bit24 = 16777216,
            Bit25 = 33554432,
            Bit26 = 67108864,
            Bit27 = 134217728,
            Bit28 = 268435456,
            Bit29 = 536870912,
            Bit30 = 1073741824,
        }
}
