namespace App.Reporting
{
    /// <summary>
    /// A service that is started once and reset later.
    /// </summary>
    public interface IResettable
    {
        void Start();
        void Reset();
    }
}
