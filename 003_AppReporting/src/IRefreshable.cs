namespace App.Reporting
{
    public interface IRefreshable { void Refresh(); }
}
