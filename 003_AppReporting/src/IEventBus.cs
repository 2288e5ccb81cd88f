using System;

namespace App.Reporting
{
    /// <summary>
    /// The event bus as its callers see it; InProcessEventBus is the implementation.
    /// </summary>
    public interface IEventBus
    {
        void Initialize();
        void Publish<TEventArgs>(string eventName, Object sender, TEventArgs eventArgs) where TEventArgs : EventArgs;
        void Dispatch<TEventArgs>(string eventName, Object sender, TEventArgs eventArgs) where TEventArgs : EventArgs;
        void Subscribe<TEventArgs>(string eventName, EventHandler<TEventArgs> handler) where TEventArgs : EventArgs;
        void Unsubscribe<TEventArgs>(string eventName, EventHandler<TEventArgs> handler) where TEventArgs : EventArgs;
    }
}
