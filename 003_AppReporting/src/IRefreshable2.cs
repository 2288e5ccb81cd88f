namespace App.Reporting
{
    /// <summary>
    /// A window job: Initialize resolves what it needs, Refresh opens it afresh.
    /// </summary>
    public interface IRefreshable2
    {
        void Initialize();
        void Refresh();
    }
}
