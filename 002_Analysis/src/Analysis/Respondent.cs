using System.Collections.Generic;
using SelnoNia.Application_Core;
using SelnoNia.Application_Core.XML.Binding;

namespace Analysis
{
    /// <summary>
    /// One participant as the analysis sees it: a respondent of the list, or an anonymous one
    /// known only by the key of its response; it holds one answer per question.
    /// </summary>
    public class Respondent
    {
        private readonly RespondentType respondentData;
        private readonly HexColor key;
        private readonly Dictionary<int, QuestionAnswer> answers = new Dictionary<int, QuestionAnswer>();
        private readonly List<QuestionAnalysis> groups = new List<QuestionAnalysis>();

        public Respondent(RespondentType respondentData)
        {
            this.respondentData = respondentData;
        }

        public Respondent(HexColor key)
        {
            this.key = key;
        }

        public bool IsAnonymous
        {
            get { return respondentData == null; }
        }

        /// <summary>
        /// The list entry; null for an anonymous respondent.
        /// </summary>
        public RespondentType RespondentData
        {
            get { return respondentData; }
        }

        /// <summary>
        /// The response key of an anonymous respondent; null for a listed one.
        /// </summary>
        public HexColor Key
        {
            get { return key; }
        }

        /// <summary>
        /// The voting weight: the respondent's own where it has one, else 1.
        /// </summary>
        public double TotalWeight
        {
            get
            {
                if (respondentData != null && respondentData.VotingWeightSpecified)
                    return respondentData.VotingWeight;
                return 1;
            }
        }

        /// <summary>
        /// The answer categories this respondent falls in.
        /// </summary>
        public List<QuestionAnalysis> Groups
        {
            get { return new List<QuestionAnalysis>(groups); }
        }

        public void AddGroup(QuestionAnalysis group)
        {
            groups.Add(group);
        }

        /// <summary>
        /// The answer to the question with the given ID, or null.
        /// </summary>
        /// <summary>
        /// The points of all this respondent's answers, default answers included.
        /// </summary>
        public double TotalScore
        {
            get
            {
                double total = 0;
                foreach (QuestionAnswer answer in answers.Values)
                    total += answer.FinalScore;
                return total;
            }
        }

        public QuestionAnswer GetAnswer(int questionId)
        {
            QuestionAnswer answer;
            answers.TryGetValue(questionId, out answer);
            return answer;
        }

        public QuestionAnswer AddAnswer(QuestionType question, ResponseType response)
        {
            QuestionAnswer answer = QuestionAnswer.Create(question, response, this);
            answers[question.ID] = answer;
            return answer;
        }

        public QuestionAnswer AddDefaultAnswer(QuestionType question, DefaultAnswerOption option)
        {
            QuestionAnswer answer = QuestionAnswer.CreateForDefaultOption(question, option, this);
            answers[question.ID] = answer;
            return answer;
        }
    }
}
