namespace App.Reporting
{
    /// <summary>
    /// Something the user starts, such as a dialog.
    /// </summary>
    public interface IStartable
    {
        void Start();
    }
}
