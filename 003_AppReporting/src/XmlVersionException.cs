using System;

namespace App.Reporting
{
    /// <summary>
    /// A document that could not be taken, with the message meant for the user.
    /// </summary>
    public class XmlVersionException : Exception
    {
        public XmlVersionException(string message, Exception innerException, string userMessage)
            : base(message, innerException)
        {
            UserMessage = userMessage;
        }

        public string UserMessage { get; private set; }
    }
}
