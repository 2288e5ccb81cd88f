namespace SelnoNia.Desktop_Core.Module.CalriTra
{
    /// <summary>
    /// The buttons of the remote presenter pad, as the value of the key press frame the pad sends
    /// (its ids lie in 0xD00000 to 0xDFFFFF): 0 back, 1 forward, 2 play/stop, 3 to 6 the custom keys.
    /// </summary>
    public enum CalriTraRemotePadButton
    {
        GoBackward,
        GoForward,
        PlayStop,
        Custom1,
        Custom2,
        Custom3,
        Custom4
    }
}
