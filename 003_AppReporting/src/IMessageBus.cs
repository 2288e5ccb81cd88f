using System;

namespace App.Reporting
{
    public interface IMessageBus
    {
        event EventHandler<QuestionChangedEventArgs> Received;
        event EventHandler<QuestionChangedEventArgs> Sent;
    }
}
