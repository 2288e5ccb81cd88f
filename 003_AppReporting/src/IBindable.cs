/*
 * Contract for a refreshable item with a settable title and editable source.
 */
namespace App.Reporting
{
    public interface IBindable
    {
        void Refresh();
        IEditableItem Source { get; }
        string Title {get;set;}
    }
}
