using System;
using System.ComponentModel;

namespace App.Reporting
{
    /// <summary>
    /// A UI item that can be shown, hidden, enabled and disabled, with focus, click and value
    /// events.
    /// </summary>
    public interface IEditableItem : IConnectionSettings
    {
        /// <summary>
        /// Closing is a CancelEventHandler, so a subscriber can set Cancel to stop the close.
        /// </summary>
        event CancelEventHandler Closing;
        event EventHandler Clicked;
        event EventHandler<ResponseChangedEventArgs> ValueChanged;
        event EventHandler Focused;
        event EventHandler Blurred;
        void Show();
        void Hide();
        /// <summary>
        /// The overloads of Show and Hide take a DeviceRequest.
        /// </summary>
        void Show(DeviceRequest request);
        void Hide(DeviceRequest request);
        void Enable();
        void Disable();
        /// <summary>
        /// ShowDialog shows the item as a dialog and returns once it is closed (hidden); Close
        /// closes it; Refresh redraws it. ShowInstructions and ShowCreateParticipant show it with
        /// its help text or its form for a new participant. Reset shows it as a dialog as
        /// ShowDialog does.
        /// </summary>
        void ShowDialog();
        void Close();
        void Refresh();
        void ShowInstructions();
        void ShowCreateParticipant();
        void Reset();
        bool AutoConnect { get; set; }
        string Name { get; set; }
        bool IsFocusable { get; }
        DeviceRequest Parent { get; }
    }
}
