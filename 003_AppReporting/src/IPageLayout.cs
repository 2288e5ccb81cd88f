/*
 * Lays out a page with a header, three buttons, two side panels and content; GetSelectedItem reads
 * the selection, SetSelectedItem replaces it, and the layout also offers Reset and Refresh.
 */
namespace App.Reporting
{
    public interface IPageLayout
    {
        void Refresh();
        IEditableItem Header { get; }
        IItemProvider GetSelectedItem();
        void SetSelectedItem(IItemProvider item);
        void Reset();
        INotifiable PrimaryButton { get; }
        INotifiable SecondaryButton { get; }
        INotifiable FooterButton { get; }
        IActionItem LeftPanel { get; }
        IActionItem RightPanel { get; }
        IQuestionItem Content { get; }
    }
}
