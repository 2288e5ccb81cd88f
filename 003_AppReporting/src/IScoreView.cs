/*
 * Groups a score screen's header, score and total labels, submit and footer buttons, plus Refresh.
 */
namespace App.Reporting
{
    public interface IScoreView
    {
        void Refresh();
        IEditableItem Header { get; }
        IActionItem ScoreLabel { get; }
        IActionItem TotalLabel { get; }
        INotifiable SubmitButton { get; }
        INotifiable FooterButton { get; }
    }
}
