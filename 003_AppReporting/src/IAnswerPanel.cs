/*
 * Exposes an answer panel's controls: header, submit and close buttons, answer progress, an answer
 * button per message, a read-only flag, and Clear.
 */
namespace App.Reporting
{
    public interface IAnswerPanel
    {
        void Clear();
        IEditableItem Header { get; }
        IActionItem GetAnswerButton(ResponseMessage message);
        INotifiable SubmitButton { get; }
        INotifiable CloseButton { get; }
        IProgressTracker Answers { get; }
        bool IsReadOnly { get; }
    }
}
