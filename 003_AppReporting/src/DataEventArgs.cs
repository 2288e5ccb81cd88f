/*
 * Event data carrying one IEditableItem as Data, or a question of the session as Question. The
 * constructors reject null.
 */
using System;
using SelnoNia.Application_Core.XML.Binding;

namespace App.Reporting
{
    public class DataEventArgs : EventArgs
    {
        private IEditableItem _data;

        public DataEventArgs(IEditableItem data)
        {
            if (data == null) throw new ArgumentNullException("data");

            _data = data;
        }

        public DataEventArgs(QuestionType question)
        {
            if (question == null) throw new ArgumentNullException("question");

            _question = question;
        }

        private QuestionType _question;

        public IEditableItem Data
        {
            get { return _data; }
        }

        public QuestionType Question
        {
            get { return _question; }
        }
    }
}
