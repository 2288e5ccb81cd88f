/*
 * Event data for an answer: the question, its QuestionType and the chosen option indexes. Null
 * question or type is rejected.
 */
using System;
using Analysis;
using SelnoNia.Application_Core.XML.Binding;

namespace App.Reporting
{
    public class QuestionAnswerEventArgs : EventArgs
    {
        private SessionBase _question;
        private QuestionType _questionType;
        /// <summary>
        /// Not null-checked, so handlers may receive null. The array is shared with the caller, so
        /// later changes to it show through SelectedIndexes.
        /// </summary>
        private int[] _selectedIndexes;

        public QuestionAnswerEventArgs(SessionBase question, QuestionType questionType, int[] selectedIndexes)
        {
            if (question == null) throw new ArgumentNullException("question");
            if (questionType == null) throw new ArgumentNullException("questionType");

            _question = question;
            _questionType = questionType;
            _selectedIndexes = selectedIndexes;
        }

        public SessionBase Question
        {
            get { return _question; }
        }

        public QuestionType QuestionType
        {
            get { return _questionType; }
        }

        public int[] SelectedIndexes
        {
            get { return _selectedIndexes; }
        }
    }
}
