/*
 * Groups a question screen's header, question text, question, footer and cancel buttons, plus
 * Refresh.
 */
namespace App.Reporting
{
    public interface IQuestionView
    {
        void Refresh();
        IEditableItem Header { get; }
        INotifiable QuestionButton { get; }
        IQuestionItem QuestionText { get; }
        INotifiable FooterButton { get; }
        INotifiable CancelButton { get; }
    }
}
