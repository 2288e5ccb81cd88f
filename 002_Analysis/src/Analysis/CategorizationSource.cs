using System;
using System.Collections.Generic;
using SelnoNia.Application_Core.XML.Binding;

namespace Analysis
{
    /// <summary>
    /// The categorising views of one session's questions, one per question ID.
    /// </summary>
    public class CategorizationSource
    {
        private readonly Dictionary<int, QuestionView> views = new Dictionary<int, QuestionView>();

        public CategorizationSource(ORSession session, RespondentDirectory respondents)
        {
            if (respondents == null)
                throw new ArgumentNullException("respondents");

            Initialize(session);
        }

        public void Initialize(ORSession session)
        {
            if (session == null)
                throw new ArgumentNullException("session");

            views.Clear();
        }

        public QuestionView CreateQuestionView(QuestionType question)
        {
            QuestionView view = new QuestionView(question);
            views[question.ID] = view;
            return view;
        }

        public QuestionView GetQuestionView(int questionId)
        {
            return views[questionId];
        }
    }
}
