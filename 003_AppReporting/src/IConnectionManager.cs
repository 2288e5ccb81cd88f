using System;

namespace App.Reporting
{
    /// <summary>
    /// The respondent list window as RespondentListPresenter uses it: the window itself
    /// (ActiveDevice), its buttons (add, delete, paste, OK, import, export, clear, cancel), the
    /// caption over the grid (Diagnostics), the respondent grid with its handlers (Subscribe), the
    /// group list (CreateSession) and the step run before a paste (Connect).
    /// </summary>
    public interface IConnectionManager
    {
        IEditableItem ActiveDevice { get; }
        INotifiable Timeout { get; }
        INotifiable RetryCount { get; }
        INotifiable BackoffMs { get; }
        INotifiable MaxBuffer { get; }
        INotifiable PingIntervalMs { get; }
        INotifiable ReadTimeout { get; }
        INotifiable WriteTimeout { get; }
        INotifiable Heartbeat { get; }
        IElementBuilder Diagnostics { get; }
        void Connect(Action beforePaste);
        IHeaderContainer Subscribe(Action<int> rowActivated, Action rowMenuOpening, Action rowAdded);
        IResponseSession2 CreateSession();
    }
}
