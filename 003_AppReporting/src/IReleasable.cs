namespace App.Reporting
{
    public interface IReleasable { void Initialize(); void Release(); }
}
