/*
 * Event data wrapping one SessionBase question. The constructor throws on null, so Question is
 * always set.
 */
using System;
using Analysis;

namespace App.Reporting
{
    public class QuestionEventArgs : EventArgs
    {
        private SessionBase _question;

        public QuestionEventArgs(SessionBase question)
        {
            if (question == null) throw new ArgumentNullException("question");

            _question = question;
        }

        public SessionBase Question
        {
            get { return _question; }
        }
    }
}
