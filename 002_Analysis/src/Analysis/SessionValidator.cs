/*
 * Checks a polling session and stops with an exception at the first rule it finds broken; passing
 * means returning normally. Handle passes the respondent list to RespondentListValidator, checks
 * the question array as a whole, and then checks each question. Each question goes through its
 * GUID, its poll timing and response count, the rules for its type (choice or free text, as
 * decided by ResponseScoring), and then each of its responses against the respondent list. The
 * validator keeps no state between calls, so one instance can check any number of sessions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelnoNia.Application_Core.XML.Binding;

namespace Analysis
{
    public class SessionValidator : IMessageHandler<ORSession>
    {
        /// <summary>
        /// Respondents are checked first, because the non-anonymous response checks later look
        /// respondent IDs up in orSession.RespondentList. A null or empty question array skips all
        /// question checks.
        /// </summary>
        public void Handle(ORSession orSession)
        {
            var respondentListValidator = new RespondentListValidator();
            respondentListValidator.Handle(orSession.RespondentList);

            var questions = orSession.Questions;
            if (questions != null && questions.Length > 0)
            {
                // Array-wide numbering is checked before any single question, so messages that
                // quote question.ID refer to an already unique ID.
                ValidateQuestionIntegrity(questions);
                foreach (var question in questions)
                    ValidateQuestion(orSession, question);
            }
        }

        /// <summary>
        /// The order matters: validateQuestionResponseLogic ensures PollStart &lt;= PollEnd and
        /// that Quantity matches the response count before ValidateResponses compares response
        /// times with PollStart.
        /// </summary>
        void ValidateQuestion(ORSession orSession, QuestionType question)
        {
            AssertValidGuid(question);
            validateQuestionResponseLogic(question);
            // A question that is neither a supported choice type nor free text is rejected here,
            // before its responses are looked at.
            if (ResponseScoring.IsSupportedQuestion(question))
                validateChoiceQuestion(orSession, question);
            else if (ResponseScoring.IsFreeTextQuestion(question))
                validateTextQuestion(orSession, question);
            else
            {
                string msg = "Unknown QuestionType: " + question.SlideType;
                throw new AppException(msg, msg);
            }
            ValidateResponses(orSession, question);
        }
        

        /// <summary>
        /// Free-text questions must carry no Answers array at all; even an empty array is rejected,
        /// because only null passes.
        /// </summary>
        void validateTextQuestion(ORSession orSession, QuestionType question)
        {
            if (question.Answers != null)
            {
                string msg = "Unexpected references to answers in question #" + question.ID;
                throw new AppException(msg, msg);
            }
            validateTextQuestionSettings(question);
        }

        /// <summary>
        /// Settings are checked before the answer list, so a bad MultipleResponses or bullet style
        /// is reported first.
        /// </summary>
        void validateChoiceQuestion(ORSession orSession, QuestionType question)
        {
            validateMultipleResponseitem(question);
            validateAnswers(question);
        }

        /// <summary>
        /// Runs for every question type after the type checks. It validates IDs across all
        /// responses first, then checks each response for timing, respondent reference and parts.
        /// </summary>
        private void ValidateResponses(ORSession orSession, QuestionType question)
        {
            var responses = question.Responses.Response;
            // A question with no responses has nothing further to check.
            if (responses == null || responses.Length == 0) return;

            assertDistinctnessOfResponseIDs(question);

            foreach (var response in responses)
            {
                validateReponseAndQuestionTimeIntegrity(question, response);

                // For a non-anonymous question, each RespondentID must match a respondent in the
                // session list. A linear search per response makes this O(responses ×
                // respondents).
                if (question.Anonymous && response.RespondentIDSpecified) // An anonymous response shouldn't specify respondentID (if it did then personally identifiable information 'can' be read from the data).
                {
                    string msg = "Anonymous question #" + question.ID + " references respondent #" + response.RespondentID;
                    throw new AppException(msg, msg);
                }
                else if (!question.Anonymous && !orSession.RespondentList.Respondents.Any(r => r.ID == response.RespondentID))
                {
                    string msg = "Non-existent respondent referenced: question #" + question.ID + " references respondent #" + response.RespondentID;
                    throw new AppException(msg, msg);
                }

                // Parts are checked only after the response itself has passed the timing and
                // respondent checks.
                validateResponseParts(question, response);
            }
        }

        /// <summary>
        /// Rules that apply to all parts come first, then rules that depend on the question type.
        /// An empty Part sequence passes every check here.
        /// </summary>
        private void validateResponseParts(QuestionType question, ResponseType response)
        {
            // A part may be timed at most at its response's Time; equal times are allowed.
            if (response.Part.Any(p => p.Time > response.Time))
            {
                string msg = "Response contains Part's with Time value greater than response.Time in question #" + question.ID;
                throw new AppException(msg, msg);
            }

            if (ResponseScoring.IsSupportedQuestion(question))
            {
                int count = response.Part.Count();
                // A MultipleResponses value of -1 removes the cap. For example, with
                // MultipleResponses 2, a response with 3 parts is rejected.
                if (question.MultipleResponses != -1 && count > question.MultipleResponses)
                {
                    string msg = "Number of response parts for one response is " + count + " but is allowed " + question.MultipleResponses + " as maximum in question #" + question.ID;
                    throw new AppException(msg, msg);
                }

                if (response.Part.Any(p => p.IntValSpecified == false))
                {
                    string msg = "Question #" + question.ID + " has unspecified IntVal - not sure how this can ever be allowed.";
                    throw new AppException(msg, msg);
                }
                // For example, IntVals {2, 2} give 1 distinct value against 2 parts, so the
                // response is rejected unless DuplicatesAllowed is set.
                if (!question.DuplicatesAllowed && response.Part.Select(p => p.IntVal).Distinct().Count() != response.Part.Count())
                {
                    string msg = "Question #" + question.ID + " has more responses which are the same";
                    throw new AppException(msg, msg);
                }
            }
            else if (ResponseScoring.IsFreeTextQuestion(question))
            {
                // Each free-text part needs a non-null StringVal; an empty string passes.
                if (response.Part.Any(p => p.StringVal == null))
                {
                    string msg = "Question #" + question.ID + " has unspecified StringVal - not sure how this can ever be allowed.";
                    throw new AppException(msg, msg);
                }
            }
            else
                throw new Exception("Question #" + question.ID + " is of unknown question type.");
        }

        private void AssertValidGuid(QuestionType question)
        {
            Guid guid;
            // Guid.TryParse accepts the usual GUID text formats, with or without braces or
            // hyphens.
            if (!Guid.TryParse(question.SlideGUID, out guid))
            {
                string msg = "Invalid slideGUID (" + question.SlideGUID + "). Should be valid GUID-string.";
                throw new AppException(msg, msg);
            }
        }

        /// <summary>
        /// Only the lower bound is checked here; a response time after PollEnd is not rejected.
        /// </summary>
        private void validateReponseAndQuestionTimeIntegrity(QuestionType question, ResponseType response)
        {
            // PollStart is the time the poll is opened; no response can come before it.
            if (question.Responses.PollStart > response.Time)
            {
                string msg = "Response time before start of poll in question #" + question.ID;
                throw new AppException(msg, msg);
            }
        }

        /// <summary>
        /// Duplicate IDs are caught before the positional check, so each error gets its own
        /// message. For example, IDs 1, 2, 4 pass the duplicate check but fail the positional loop
        /// at index 2, because ID 4 is not 3.
        /// </summary>
        private void ValidateQuestionIntegrity(QuestionType[] questions)
        {
            var listoflisted = new System.Collections.Generic.List<QuestionType>(questions);
            // The list is built from the same array in the same order, so the two sequences
            // compare element by element.
            if (!listoflisted.SequenceEqual(questions))
            {
                string msg = "Questions are not in correct order.";
                throw new AppException(msg, msg);
            }

            // distinctness
            if (questions.Select(q => q.ID).Distinct().Count() != questions.Count())
            {
                string msg = "Duplicate QuestionID found, each question must be unique.";
                throw new AppException(msg, msg);
            }

            // The following must hold
            //questions[0].ID = 1
            //questions[1].ID = 2
            //questions[2].ID = 3
            //       .
            //       .
            //       .
            //questions[n].ID = n+1
            for (int i = 1; i <= questions.Count(); ++i)
                if (questions[i-1].ID != i)
                {
                    string msg = "Questions must be id'ed in correct order.";
                    throw new AppException(msg, msg);
                }
        }

        /// <summary>
        /// Choice questions need at least one answer. Answer IDs must be unique and must equal
        /// their 1-based position, and at most one answer may be the default.
        /// </summary>
        private void validateAnswers(QuestionType question)
        {
            var answers = question.Answers;
            if (answers == null || answers.Length < 1)
            {
                string msg = "Question #" + question.ID + " is of multiplechoice type but didn't have any answer-choices.";
                throw new AppException(msg, msg);
            }

            int numAnswerChoices = answers.Length;

            // this 'should' never happen since usually it is not possible to have multiple answers with same id.
            if (answers.Select(a => a.ID).Distinct().Count() != numAnswerChoices)
            {
                string msg = "Two answers with the same ID in question #" + question.ID;
                throw new AppException(msg, msg);
            }

            // Remembers whether a default has already been seen, so a second default can be
            // detected in a single pass.
            bool defaulttaken = false;
            for (int i = 1; i <= numAnswerChoices; ++i)
            {
                var answer = answers[i - 1];
                // For example, answers with IDs 1, 3 fail at i = 2, because ID 3 is not 2.
                // Together with the distinctness check above, this forces the IDs to be exactly
                // 1..n in array order.
                if (answer.ID != i)
                {
                    string msg = "Error in answer-ID-sequence (ID's must be in the range from 1 to n without any id missing) in question #" + question.ID;
                    throw new AppException(msg, msg);
                }
                if (answer.DefaultAnswer)
                {
                    if (defaulttaken)
                    {
                        string msg = "More than one default answer in question #" + question.ID;
                        throw new AppException(msg, msg);
                    }
                    defaulttaken = true;
                }
            }
        }

        /// <summary>
        /// Accepted MultipleResponses values are -1 (no cap) or any number from 1 upward; 0 and
        /// values below -1 are rejected.
        /// </summary>
        void validateMultipleResponseitem(QuestionType question)
        {
            if (question.MultipleResponses != -1 && question.MultipleResponses < 1)
            {
                string msg = "Invalid MultipleReponse value " + question.MultipleResponses + " specified in question #" + question.ID;
                throw new AppException(msg, msg);
            }
            // The bullet style is valid only when BulletStyleInfo.TryParseStyle returns a non-null
            // result.
            if (BulletStyleInfo.TryParseStyle(question.PPAnswerBulletStyle) == null)
            {
                string msg = "Invalid PPAnswerBulletStyle value specified in question #" + question.ID;
                throw new AppException(msg, msg);
            }
        }

        /// <summary>
        /// Response IDs must be unique in every question. In non-anonymous questions, respondent
        /// IDs must also be unique, which means one response per respondent.
        /// </summary>
        private void assertDistinctnessOfResponseIDs(QuestionType question)
        {
            var responses = question.Responses.Response;
            if (responses == null || responses.Length == 0) return;

            if (responses.Select(r => r.ID).Distinct().Count() != responses.Length)
            {
                string msg = "Multiple responses with same response ID (should be unique) in question #" + question.ID + ", anonymous: " + question.Anonymous;
                throw new AppException(msg, msg);
            }

            // Anonymous questions skip this check, since their responses carry no respondent
            // reference to compare.
            if (!question.Anonymous && responses.Select(r => r.RespondentID).Distinct().Count() != responses.Length)
            {
                string msg = "Multiple responses from the same respondent in question #" + question.ID;
                throw new AppException(msg, msg);
            }
        }

        /// <summary>
        /// Checks the poll window and counts of a question before any individual response is
        /// examined.
        /// </summary>
        void validateQuestionResponseLogic(QuestionType question)
        {
            var questionResponses = question.Responses;
            // Both times must be zero or more; checking this first keeps the ordering check below
            // from reporting negative values as a start/end mix-up.
            if (questionResponses.PollStart < 0 || questionResponses.PollEnd < 0)
            {
                string msg = "Negative polling start or end time in question #" + question.ID;
                throw new AppException(msg, msg);
            }
            if (questionResponses.PollStart > questionResponses.PollEnd)
            {
                string msg = "Polling start time after end time in question #" + question.ID;
                throw new AppException(msg, msg);
            }

            // The declared Quantity must match the actual response count; a question without
            // Response elements has a null array and counts zero.
            int responseCount = questionResponses.Response == null ? 0 : questionResponses.Response.Length;
            if (questionResponses.Quantity != responseCount)
            {
                string msg = "Response.Quantity differs from number of actual responses in question #" + question.ID;
                throw new AppException(msg, msg);
            }

            // The denominator is checked only when it is marked as specified, and then it must be
            // at least 1.
            if (questionResponses.FixedResponseDenominatorSpecified && questionResponses.FixedResponseDenominator <= 0)
            {
                string msg = "FixedResponseDenominator specified with value " + questionResponses.FixedResponseDenominator + " but this value is not supported in question #" + question.ID;
                throw new AppException(msg, msg);
            }
        }

        void validateTextQuestionSettings(QuestionType question)
        {
            // Free-text questions must allow exactly one response part and must use neither
            // priority ranking nor categorizing; any one of these being off rejects the question.
            if (question.MultipleResponses != 1 || question.PrioRanking || question.Categorizing)
            {
                string msg = "Invalid combination of MultipleResponses, PrioRanking and Categorizing in question #" + question.ID;
                throw new AppException(msg, msg);
            }
        }

    }
}
