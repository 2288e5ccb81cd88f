namespace SelnoNia.Desktop_Core.UI
{
    /// <summary>
    /// The answer a dialog gives back.
    /// </summary>
    public enum UIDialogResult
    {
        None,
        OK,
        Cancel,
        Yes,
        No
    }
}
