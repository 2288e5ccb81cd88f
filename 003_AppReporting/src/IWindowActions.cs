namespace App.Reporting
{
    /// <summary>
    /// Minimizes and maximizes a window.
    /// </summary>
    public interface IWindowActions
    {
        void Minimize();
        void Maximize();
    }
}
