using System;
using System.IO;
using Analysis;
using SelnoNia.Application_Core;

namespace App.Reporting
{
    /// <summary>
    /// The settings of one poll, as ISession.Attach takes them: the question's options (002's
    /// QuestionConfig), the time-out in milliseconds, the denominator and its fixed value, whether
    /// the responses are collected, and the session the responses belong to. The response sources
    /// read it through ISyncVisitor.Settings / Config / Simulation.
    /// </summary>
    public class SessionConfig
    {
        private readonly QuestionConfig question;
        private readonly int timeout;
        private readonly ResponseDenominatorOption denominator;
        private readonly double fixedDenominator;
        private readonly bool collectResponses;
        private readonly SessionBase session;
        private readonly bool isReadOnly;

        public SessionConfig(QuestionConfig question, int timeout, ResponseDenominatorOption denominator, double fixedDenominator, bool collectResponses, SessionBase session)
        {
            if (question == null)
                throw new ArgumentNullException("question");
            if (denominator == null)
                throw new ArgumentNullException("denominator");
            if (session == null)
                throw new ArgumentNullException("session");
            this.question = question;
            this.timeout = timeout;
            this.denominator = denominator;
            this.fixedDenominator = fixedDenominator;
            this.collectResponses = collectResponses;
            this.session = session;
            // A session whose file is write-protected gets no respondent details from a poll.
            isReadOnly = !string.IsNullOrEmpty(session.FilePath) && File.Exists(session.FilePath)
                && (File.GetAttributes(session.FilePath) & FileAttributes.ReadOnly) != 0;
            // One response is expected from each respondent of the session's list.
            InitialRows = RespondentListHelper.GetRespondentCount(session.Document.RespondentList);
        }

        public QuestionConfig Question { get { return question; } }
        public int Timeout { get { return timeout; } }
        public ResponseDenominatorOption Denominator { get { return denominator; } }
        public double FixedDenominator { get { return fixedDenominator; } }
        public bool CollectResponses { get { return collectResponses; } }
        public SessionBase Session { get { return session; } }
        public bool IsReadOnly { get { return isReadOnly; } }

        /// <summary>
        /// The number of responses expected; the simulation sends this many (at most 100).
        /// </summary>
        public int InitialRows { get; set; }

        public bool IsAnonymous { get { return question.IsAnonymous; } }
        public bool PrioRanking { get { return question.IsPriorityRanking; } }
        public bool DuplicatesAllowed { get { return question.DuplicatesAllowed; } }
        public bool IsFreetextOnly { get { return question.QuestionType == QuestionTypeEnum.FreeText; } }

        /// <summary>
        /// Choice questions are simulated by drawing answers, free-text ones by writing texts.
        /// </summary>
        public bool UseFreqModel { get { return !IsFreetextOnly; } }

        /// <summary>
        /// The number of answers (-1 for free text).
        /// </summary>
        public int AnswerCount { get { return question.ChoiceCount; } }

        /// <summary>
        /// The number of answers one device gives (the question's selection limit, -1 for no
        /// limit).
        /// </summary>
        public int LiveFrequency { get { return question.SelectionLimit; } }
    }
}
