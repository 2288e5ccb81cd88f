/*
 * Declares combinable feature bits, each single flag a distinct power of two, so values can be
 * OR-ed together and tested with HasFlag.
 */
using System;

namespace App.Reporting
{
    /// <summary>
    /// With [Flags], ToString lists the names in a combined value, so Read | Write prints "Read,
    /// Write".
    /// </summary>
    [Flags]
    public enum FeatureFlags : int
    {
        None = 0,
        Read = 1,
        Write = 2,
        Execute = 4,
        Delete = 8,
        Share = 16,
        Admin = 32,
        Export = 64,
        Import = 128,
        Print = 256,
        Comment = 512,
        Grade = 1024,
        Review = 2048,
        Archive = 4096,
        Restore = 8192,
        Publish = 16384,
        Notify = 32768,
        Invite = 65536,
        Lock = 131072,
        Unlock = 262144,
        Reset = 524288,
        Sync = 1048576,
        Debug = 2097152,
        Internal = 4194304,
        /// <summary>
        /// AllStandard and DefaultSet span several bits, so HasFlag on either one needs every bit
        /// it contains to be set.
        /// </summary>
        AllStandard = 8388605,
        DefaultSet = 26496,
    }
}
