/*
 * A named preference that can be enabled and holds an untyped object value.
 */
namespace App.Reporting
{
    public interface IPreferenceItem
    {
        string Name { get; set; }
        bool IsEnabled { get; set; }
        object Value { get; set; }
    }
}
