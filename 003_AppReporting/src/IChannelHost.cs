/*
 * Opens and closes a channel and subscribes by name, each Subscribe call returning an
 * IElementBuilder.
 */
using System;

namespace App.Reporting
{
    public interface IChannelHost
    {
        bool IsOpen { get; set; }
        IElementBuilder Subscribe(string name, EventHandler handler);
        IElementBuilder Subscribe(string name);
        void Open();
        void Close();
    }
}
