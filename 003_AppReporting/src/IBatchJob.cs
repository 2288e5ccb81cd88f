namespace App.Reporting
{
    /// <summary>
    /// A window's presenter started once (Initialize) and run each time the window is opened
    /// (Flush): PairedDeviceSync, the remote pad's pairing window.
    /// </summary>
    public interface IBatchJob
    {
        void Initialize();
        void Flush();
    }
}
