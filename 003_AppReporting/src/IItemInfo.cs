namespace App.Reporting
{
    /// <summary>
    /// The licence held in the keypad receiver (LicenseValidator): whether it is licensed, the
    /// licensed receiver serial (Details), the customer or the unregistered text (Label) and the
    /// number of response devices (ItemIndex).
    /// </summary>
    public interface IItemInfo
    {
        bool IsLicensed { get; }
        string Details { get; }
        string Label { get; }
        int ItemIndex { get; }
    }
}
