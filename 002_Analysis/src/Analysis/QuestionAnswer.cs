/*
 * Builds a scored record of one respondent's answer to one question, either from a recorded
 * response or as a synthetic default answer for an unanswered multiple-choice question. Callers go
 * through two static factories that validate the inputs and then call private constructors, which
 * repeat the checks and hand extraction and scoring to ResponseScoring. Multiple-choice questions
 * keep the selected answer numbers and free-text questions keep the answer strings, so only one of
 * the two lists is ever set. After construction the object is read-only and exposes the question,
 * the response, the respondent, both scores and copies of the selections.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SelnoNia.Application_Core;
using SelnoNia.Application_Core.XML.Binding;
namespace Analysis {
    public class QuestionAnswer {
        private QuestionType logicalQuestion;
        private ResponseType response;
        /// <summary>
        /// Set only for multiple-choice questions, from the response or from the default option;
        /// otherwise null.
        /// </summary>
        private List<int> chosenAnswersIfNeeded;
        /// <summary>
        /// Set only for free-text questions; otherwise null, so which list is non-null tells the
        /// question kind.
        /// </summary>
        private List<string> responseAnswersIfNeeded;
        private Respondent mapper;
        /// <summary>
        /// Elapsed seconds computed by ResponseScoring for a real response; 0 for a default answer.
        /// </summary>
        private double baseScore;
        /// <summary>
        /// Points that ResponseScoring sums over the selected answers.
        /// </summary>
        private double scoreAsReal;

        private QuestionAnswer(QuestionType logicalQuestion, ResponseType response, Respondent mapper) {
            if (logicalQuestion == null) {
                throw new ArgumentNullException("logicalQuestion");
            }

            if (response == null) {
                throw new ArgumentNullException("response");
            }

            if (mapper == null) {
                throw new ArgumentNullException("mapper");
            }

            this.logicalQuestion = logicalQuestion;
            this.response = response;
            this.mapper = mapper;
            // The elapsed time is taken before the question kind is checked, but an unsupported
            // kind still throws below.
            this.baseScore = ResponseScoring.GetResponseElapsedSeconds(response, logicalQuestion);


            // Multiple choice is tested first, so a question that ResponseScoring accepts as both
            // kinds is scored as multiple choice.
            if (ResponseScoring.IsSupportedQuestion(logicalQuestion)) {
                // ToList materializes the part values so they can be stored and later copied by
                // SelectedIndexes.
                this.chosenAnswersIfNeeded = ResponseScoring.GetPartIntValues(response).ToList();
                this.scoreAsReal = ResponseScoring.SumPointsForAnswers(chosenAnswersIfNeeded, logicalQuestion);

            } else if (ResponseScoring.IsFreeTextQuestion(logicalQuestion)) {
                this.responseAnswersIfNeeded = ResponseScoring.GetPartStringValues(response).ToList();
                this.scoreAsReal = ResponseScoring.SumPointsForAnswers(responseAnswersIfNeeded, logicalQuestion);

            } else {
                // Any other slide type is rejected, and the message includes the slide type and
                // the question ID.
                throw new ArgumentException("Je te laisse le choix: ni Multiple Choice, ni Free Text ? Tu veux que ta valeur du QuestionType soit à " + logicalQuestion.SlideType + " ? Bien sûr, tu as le droit. Mais je ne garantie pas de terminer ce projet avant la retraite. T'as quel âge?" + logicalQuestion.ID);
            }
        }


        // We create the response as if the user didn't answer the question. We also calculate the desired score.
        private QuestionAnswer(QuestionType logicalQuestion, DefaultAnswerOption wantedAnswer, Respondent mapper) {
            if (!ResponseScoring.IsSupportedQuestion(logicalQuestion)) {
                throw new ArgumentException("You gave the QuestionType with ID: " + logicalQuestion.ID + ", which is not of Multiple Choice type. You're doing something wrong.");
            }

            if (logicalQuestion.Anonymous) { // Anonymous questions don't give points, we can't generate a default response to them.
                throw new ArgumentException("You can't create a default question response for multiple choice questions with 'Anonymous' set to 'true'");
            }

            if (wantedAnswer == DefaultAnswerOption.None) {
                throw new ArgumentException("Your wantedAnswer is 'DefaultAnswerOption.None'. Set it to 'Right' or 'Wrong'.");
            }
            if (mapper == null) {
                throw new ArgumentNullException("mapper");
            }

            this.logicalQuestion = logicalQuestion;
            // A null response marks the answer as synthetic, and HasNoResponse relies on it.
            this.response = null;
            this.mapper = mapper;
            this.baseScore = 0;

            // The enum's integer value is used directly as the chosen answer number and is checked
            // only against the answer count; for example, a value of 2 on a question with 3
            // answers passes and the list becomes {2}.
            int integerAnswer = (int) wantedAnswer;
            AnswerType[] usedAnswers = logicalQuestion.Answers;
            if (integerAnswer > usedAnswers.Length) {
                throw new ArgumentException("Your chosen answer is number " + integerAnswer + " but this logicalQuestion's answer count is " + usedAnswers.Length);
            }

            this.chosenAnswersIfNeeded = new List<int>() { integerAnswer };
            this.scoreAsReal = ResponseScoring.SumPointsForAnswers(chosenAnswersIfNeeded, logicalQuestion);
            return;
        }


        /// <summary>
        /// These checks repeat the constructor's, so bad arguments fail here before any
        /// construction starts.
        /// </summary>
        public static QuestionAnswer Create(QuestionType logicalQuestion, ResponseType response, Respondent mapper) {
            if (logicalQuestion == null) {
                throw new ArgumentNullException("logicalQuestion");
            }

            if (response == null) {
                throw new ArgumentNullException("response");
            }

            if (mapper == null) {
                throw new ArgumentNullException("mapper");
            }

            return new QuestionAnswer(logicalQuestion, response, mapper);
        }


        /// <summary>
        /// Checks the question kind, the non-anonymous flag, a non-None option, the mapper and the
        /// answer range before constructing; the private constructor repeats the same checks.
        /// </summary>
        public static QuestionAnswer CreateForDefaultOption(QuestionType logicalQuestion, DefaultAnswerOption wantedAnswer, Respondent mapper) {
            if (!ResponseScoring.IsSupportedQuestion(logicalQuestion)) {
                throw new ArgumentException("You gave the QuestionType with ID: " + logicalQuestion.ID + ", which is not of Multiple Choice type. You're doing something wrong.");
            }

            if (logicalQuestion.Anonymous) { // Anonymous questions don't give points, we can't generate a default response to them.
                throw new ArgumentException("You can't create a default question response for multiple choice questions with 'Anonymous' set to 'true'");
            }
            if (wantedAnswer == DefaultAnswerOption.None) {
                throw new ArgumentException("Your wantedAnswer is 'DefaultAnswerOption.None'. Set it to 'Right' or 'Wrong'.");
            }
            if (mapper == null) {
                throw new ArgumentNullException("mapper");
            }

            int integerAnswer = (int)wantedAnswer;
            AnswerType[] usedAnswers = logicalQuestion.Answers;
            if (integerAnswer > usedAnswers.Length) {
                throw new ArgumentException("Your chosen answer is number " + integerAnswer + " but this logicalQuestion's answer count is " + usedAnswers.Length);
            }

            QuestionAnswer rtn = new QuestionAnswer(logicalQuestion, wantedAnswer, mapper);
            return rtn;
        }


        public QuestionType Question {
            get { return logicalQuestion; }
        }

        public ResponseType Response {
            get { return response; }
        }

        public bool HasNoResponse {
            get { return response == null; }
        }

        public List<int> SelectedIndexes {
            // Returns a copy so callers can't change the stored selection; null for free-text
            // questions.
            get { return chosenAnswersIfNeeded != null ? new List<int>(chosenAnswersIfNeeded) : null; }
        }

        public List<string> SelectedTexts {
            get { return responseAnswersIfNeeded != null ? new List<string>(responseAnswersIfNeeded) : null; }
        }

        /// <summary>
        /// Exposes the respondent that was passed in as mapper.
        /// </summary>
        public Respondent Scoring {
            get { return mapper; }
        }

        public double BaseScore {
            get { return baseScore; }
        }

        /// <summary>
        /// The summed answer points, as opposed to BaseScore, which holds elapsed seconds.
        /// </summary>
        public double FinalScore {
            get { return scoreAsReal; }
        }
    }
}
