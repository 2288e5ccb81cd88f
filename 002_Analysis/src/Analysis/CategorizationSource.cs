using System;
using System.Collections.Generic;
using System.Linq;
using SelnoNia.Application_Core.XML.Binding;

namespace Analysis
{
    /// <summary>
    /// The categorising views of one session's questions, one per question ID, and the
    /// statistics of its respondent groups.
    /// </summary>
    public class CategorizationSource
    {
        private readonly Dictionary<int, QuestionView> views = new Dictionary<int, QuestionView>();
        private readonly RespondentDirectory respondents;
        private ORSession session;
        private List<QuestionAnalysis> groups;

        public CategorizationSource(ORSession session, RespondentDirectory respondents)
        {
            if (respondents == null)
                throw new ArgumentNullException("respondents");

            this.respondents = respondents;
            Initialize(session);
        }

        public void Initialize(ORSession session)
        {
            if (session == null)
                throw new ArgumentNullException("session");

            views.Clear();
            this.session = session;
            groups = null;
        }

        /// <summary>
        /// The views of the categorising questions, in the order the questions were analysed.
        /// </summary>
        public List<QuestionView> Sections
        {
            get { return new List<QuestionView>(views.Values); }
        }

        /// <summary>
        /// The statistics of each respondent group, in the order of the respondent list's groups:
        /// one analysis per group, holding the group's members. They are built when first asked
        /// for.
        /// </summary>
        public List<QuestionAnalysis> GroupQuestions
        {
            get
            {
                if (groups == null)
                {
                    groups = new List<QuestionAnalysis>();
                    RespondentListType list = session.RespondentList;
                    foreach (RespondentGroupType group in list == null || list.Groups == null ? new RespondentGroupType[0] : list.Groups)
                    {
                        QuestionAnalysis analysis = QuestionAnalysis.CreateForGroup(group);
                        foreach (RespondentType respondent in list.Respondents ?? new RespondentType[0])
                        {
                            if (respondent.GroupReferences != null && respondent.GroupReferences.Any(reference => reference.ID == group.ID))
                                analysis.AddRespondent(respondents.GetRespondentById(respondent.ID));
                        }
                        groups.Add(analysis);
                    }
                }
                return new List<QuestionAnalysis>(groups);
            }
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
