/*
 * Collects the report data for one question: its text, time stamp, score range, response quantity,
 * anonymity and attendance flags and question type, together with lists of answer summaries, all
 * responses and responses from known participants. The constructor validates the two strings and
 * stores the fixed values, which then have private setters. The computed figures and the code have
 * public setters and stay at their defaults, 0 or null, until a caller assigns them. The three
 * lists are created empty and cannot be replaced from outside, but callers change their contents
 * through the getters.
 */
namespace App.Reporting {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Response data
    /// </summary>
    public class QuestionSummary
    {
        private string text;
        private string dateTime;
        private double minScore;
        private double maxScore;
        private double achievedAvgScore;
        private bool anonymous;
        private string questionType;
        private int responsesQuantity;
        private int answerCount;
        private List<AnswerSummary> answers;
        private List<SurveyResponse> responses;
        private List<SurveyResponse> knownParticipantResponses;
        private bool attendance;
        private double discriminationIndex;
        /// <summary>
        /// Difficulty index.
        /// </summary>
        private double difficultyIndex;
        /// <summary>
        /// Код вопроса.
        /// </summary>
        private string code;

        /// <summary>
        /// Text and dateTime must be non-null and non-empty, and dateTime is kept as a string
        /// without parsing. minScore, maxScore and responsesQuantity are not checked, so minScore
        /// may exceed maxScore and the quantity may be negative.
        /// </summary>
        public QuestionSummary(
            string text, 
            string dateTime,
            double minScore,
            double maxScore,
            int responsesQuantity,
            bool anonymous,
            bool attendance, 
            SelnoNia.Application_Core.QuestionTypeEnum questionType)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            if (string.Empty.Equals(text))
            {
                throw new ArgumentException("text");
            }
            if (dateTime == null)
            {
                throw new ArgumentNullException("dateTime");
            }
            if (string.Empty.Equals(dateTime))
            {
                throw new ArgumentException("dateTime");
            }
            this.Text = text;
            this.DateTime = dateTime;
            this.MinScore = minScore;
            this.MaxScore = maxScore;
            this.ResponsesQuantity = responsesQuantity;
            this.Anonymous = anonymous;
            // The enum is stored through ToString, so QuestionType holds the member name, or
            // digits for a value the enum does not define.
            this.QuestionType = questionType.ToString();
            // The lists are not filled from responsesQuantity, so ResponsesQuantity and
            // Responses.Count are independent and may differ.
            this.Answers = new List<AnswerSummary>();
            this.Responses = new List<SurveyResponse>();
            this.KnownParticipantResponses = new List<SurveyResponse>();
            // Attendance is assigned after the lists, but no step here depends on that order.
            this.Attendance = attendance;
        }

        public string Text
        {
            get
            {
                return this.text;
            }

            private set
            {
                this.text = value;
            }
        }
        public string DateTime
        {
            get
            {
                return this.dateTime;
            }

            private set
            {
                this.dateTime = value;
            }
        }
        public double MinScore
        {
            get
            {
                return this.minScore;
            }

            private set
            {
                this.minScore = value;
            }
        }
        public double MaxScore
        {
            get
            {
                return this.maxScore;
            }

            private set
            {
                this.maxScore = value;
            }
        }
        /// <summary>
        /// Never computed by this class; whoever fills Responses has to set it, and until then
        /// reports read 0.
        /// </summary>
        public double AchievedAvgScore
        {
            get
            {
                return this.achievedAvgScore;
            }

            set
            {
                this.achievedAvgScore = value;
            }
        }
        public bool Anonymous
        {
            get
            {
                return this.anonymous;
            }

            private set
            {
                this.anonymous = value;
            }
        }
        public string QuestionType
        {
            get
            {
                return this.questionType;
            }

            private set
            {
                this.questionType = value;
            }
        }
        public int ResponsesQuantity
        {
            get
            {
                return this.responsesQuantity;
            }

            private set
            {
                this.responsesQuantity = value;
            }
        }
        /// <summary>
        /// A separately stored number, not derived from Answers.Count, so the two can disagree if a
        /// caller sets one without the other.
        /// </summary>
        public int AnswerCount
        {
            get
            {
                return this.answerCount;
            }

            set
            {
                this.answerCount = value;
            }
        }
        /// <summary>
        /// The getter hands out the list itself, so AnswerSummary items added or removed by callers
        /// change this summary directly.
        /// </summary>
        public List<AnswerSummary> Answers
        {
            get
            {
                return this.answers;
            }

            private set
            {
                this.answers = value;
            }
        }
        public List<SurveyResponse> Responses
        {
            get
            {
                return this.responses;
            }

            private set
            {
                this.responses = value;
            }
        }
        /// <summary>
        /// Kept apart from Responses; nothing in this class copies or filters entries between the
        /// two lists.
        /// </summary>
        public List<SurveyResponse> KnownParticipantResponses
        {
            get
            {
                return this.knownParticipantResponses;
            }

            private set
            {
                this.knownParticipantResponses = value;
            }
        }
        public bool Attendance
        {
            get
            {
                return this.attendance;
            }

            private set
            {
                this.attendance = value;
            }
        }
        /// <summary>
        /// Stored as given with no range check, and left at 0 until set.
        /// </summary>
        public double DiscriminationIndex
        {
            get
            {
                return this.discriminationIndex;
            }

            set
            {
                this.discriminationIndex = value;
            }
        }
        public double DifficultyIndex
        {
            get
            {
                return this.difficultyIndex;
            }

            set
            {
                this.difficultyIndex = value;
            }
        }
        /// <summary>
        /// Unlike Text and DateTime, the code is not validated and may stay null.
        /// </summary>
        public string Code
        {
            get
            {
                return this.code;
            }

            set
            {
                this.code = value;
            }
        }
    }
}
