/*
 * Event data pairing display details with a ChannelPair. Both are required and non-null.
 */
using System;

namespace App.Reporting
{
    public class ConnectionStateEventArgs : EventArgs
    {
        private ConnectionInfo2 _display;
        private ChannelPair _question;

        public ConnectionStateEventArgs(ConnectionInfo2 display, ChannelPair question)
        {
            if (display == null) throw new ArgumentNullException("display");
            if (question == null) throw new ArgumentNullException("question");

            _display = display;
            _question = question;
        }

        public ConnectionInfo2 Display
        {
            get { return _display; }
        }

        /// <summary>
        /// Returns the display's Name.
        /// </summary>
        public string DisplayName
        {
            get { return _display.Name; }
        }

        public ChannelPair Question
        {
            get { return _question; }
        }
    }
}
