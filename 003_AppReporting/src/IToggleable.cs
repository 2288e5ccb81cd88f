namespace App.Reporting
{
    /// <summary>
    /// The remote presenter pad (RemotePadController): the paired pad (Mode), whether one is paired,
    /// whether pairing is open (IsEnabled false), and Apply / Revert to connect and disconnect it.
    /// </summary>
    public interface IToggleable
    {
        bool IsEnabled { get; set; }
        void Apply();
        void Revert();
        bool IsReady { get; }
        bool HasDevice { get; }
        DeviceId Mode { get; set; }
    }
}
