/*
 * Exposes one item together with its parent and its children as typed views.
 */
namespace App.Reporting
{
    public interface IItemProvider
    {
        IQuestionItem Parent { get; }
        INotifiable Item { get; }
        IActionItem Children { get; }
    }
}
