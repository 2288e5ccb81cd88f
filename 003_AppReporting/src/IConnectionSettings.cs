namespace App.Reporting
{
    public interface IConnectionSettings { bool IsEnabled { get; set; } bool CanConnect(); bool AutoConnect { get; set; } string Address { get; set; }
        string Path { get; set; } }
}
