using System;

namespace App.Reporting
{
    /// <summary>
    /// The bits of a licence record's flags word (ComStateStore.CurrentState). The names shared with
    /// FeatureFlags keep its values, so Delete is 8, which Serialize masks out for its inner pass.
    /// Each Has... flag is the flag under which Serialize writes that field, so a field that is set
    /// is also stored.
    /// </summary>
    [Flags]
    internal enum FeatureFlags2 : int
    {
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
        Standard = 1024,
        Hide = 2048,
        Archive = 4096,
        Restore = 8192,
        Publish = 16384,
        Notify = 32768,
        Pin = 65536,
        Lock = 131072,
        Cache = 262144,
        Compress = 524288,
        Sync = 1048576,
        Index = 2097152,
        Reject = 4194304,
        Activated = 8388608,
        Offline = 16777216,
        Perpetual = 33554432,
        HasNetworkTime = 67108864,
        HasStatus = Read,
        HasExpiry = Export,
        HasCertificate = Import,
        HasCustomer = Print,
        HasSignature = Index,
        HasTrialPeriod = Reject
    }
}
