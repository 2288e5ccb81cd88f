using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using SelnoNia.Application_Core;
using SelnoNia.Application_Core.XML.Binding;

namespace Analysis
{
    public sealed class ResponseScoring
    {
        #region Private Fields

        private static readonly ILog mLog = LogManager.GetLogger(typeof(ResponseScoring));

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Computes the score that <paramref name="respondents"/> achieved with regard to the question type
        /// <paramref name="question"/>. Works for all types of questions that are supported in scoring mode.
        /// </summary>
        /// <param name="respondents">The response IDs that will be considered during score computation.</param>
        /// <param name="question">The question referred to</param>
        /// <returns>The score accumulated by all responses defined by <paramref name="respondents"/> 
        /// with regard to the specified <paramref name="question"/>.</returns>
        public static double ScoreByRespondentIds(IEnumerable<string> respondents, QuestionType question)
		{
            if (respondents == null) throw new ArgumentNullException("respondents");
            if (question == null) throw new ArgumentNullException("question");
            if (!IsSupportedQuestion(question)) throw new ArgumentException("Can only compute score for multiple choice missing question, was " + question.SlideType);
			// The filter is lazy and runs inside ComputeScore. respondents.Contains is evaluated
			// once per response, so a HashSet argument keeps this linear.
			return ComputeScore
				(question.Responses.Response.Where
					( ans => respondents.Contains(ans.ID)), question);
		}

        /// <summary>
        /// Calculates the accumulated score that members of respondent-group <paramref name="respondentGroup" />
        /// have achieved in the non-anonymous question <paramref name="question"/>.
        /// </summary>
        /// <param name="respondentGroup">The respondents that will be considered during score computation.</param>
        /// <param name="question">The question of interest which the score should be computed for.</param>
        /// <returns>The accumulated score.</returns>
        public static double ScoreByRespondents(IEnumerable<RespondentType> respondentGroup, QuestionType question)
        {
            if (respondentGroup == null) throw new ArgumentNullException ("respondentGroup");
            if (question == null) throw new ArgumentNullException("question");
            if (question.Anonymous) throw new ArgumentException("This method only works for non-anonymous question. See ComputeScore(IEnumerable<string> respondents, string) instead.");
            if (!IsSupportedQuestion(question)) throw new ArgumentException("Can only compute score for multiple choice missing question, was " + question.SlideType);
            // The respondent IDs are copied once, so the group sequence is enumerated only a
            // single time.
            List<int> respondentGroupIDs = new List<RespondentType>(respondentGroup).ConvertAll<int>(resp => resp.ID);
            var respondents = question.Responses.Response.Where(res => respondentGroupIDs.Contains(res.RespondentID));
            return ComputeScore(respondents, question);
        }

        /// <summary>
        /// computes the score accumulated in response set <paramref name="responses"/>
        /// by the formula "points for each answer adds up to score of current question".
        /// </summary>
        /// <param name="responses">The set for which the score should be acculumlated.</param>
        /// <param name="question">The question referring to the set.</param>
        /// <returns>The accumulation of of scores of all responses in the given response set.</returns>
		private static double ComputeScore(IEnumerable<ResponseType> responses, 
			QuestionType question)
		{
			// For example, answers worth {1, 3, 0} and two responses choosing answers 2 and 1 give
			// 3 + 1 = 4. Every part of every response counts, so a multi-part response adds all of
			// its choices.
			double result = 0;
            foreach (ResponseType r in responses)
            {
                foreach (ResponsePartType answerPart in r.Part)
                {
                    // Text-only parts cannot be mapped to an answer. They abort the whole
                    // computation instead of being skipped.
                    if (!answerPart.IntValSpecified)
                    {
                        throw new ArgumentException("only works for MCQ-responses");
                    }
                    int idx = answerPart.IntVal;
                    // "idx-1" because answer indices are 1-based
                    // then add points of current respondent
                    double points = question.Answers[idx - 1].Points;
                    result += points;
                }
            }
			return result;
        }

        /// <summary>
        /// Returns the last question result of every slide group of the presentation.
        /// </summary>
        /// <param name="presentation">The presentation whose slide groups are read.</param>
        /// <returns>One question result per slide group.</returns>
        public static List<QuestionResult> GetPresentationSlides(Presentation presentation)
        {
            if (presentation == null) throw new ArgumentNullException(ResourceStrings.GetString(70915));
            ResponseAggregator aggregator = presentation.Aggregator;
            List<QuestionSequence> slideGroups = aggregator.SlideGroups;
            // Each slide group must hold at least one result, otherwise Last throws
            // InvalidOperationException.
            List<QuestionResult> results = slideGroups.ConvertAll(slideGroup => slideGroup.Questions.Last());
            return results;
        }

        /// <summary>
        /// Retrieves the last question of the currently regarded session, which constitutes the current question.
        /// </summary>
        /// <param name="session">The session from which the current question is drawn.</param>
        /// <returns>The last question of session <paramref name="session"/> or <code>null</code> if no questions exist.</returns>
		public static QuestionType GetLastQuestion(ORSession session)
		{
			if (session == null) 
				throw new ArgumentNullException("Parameter 'session' was null");

			QuestionType[] questions = session.Questions;
			QuestionType result = null;

            // the current question is the last one
            if (questions.Length > 0)
            {
                // An empty session yields null instead of an exception.
                result = questions.Last();
            }
			return result;
		}

        /// <summary>
        /// Returns the ResponseIDs for the responses whose first part chose category <paramref name="category"/> for question <paramref name="question"/>.
        /// </summary>
        /// <param name="question">The question under consideration.</param>
        /// <param name="category">The category that should be counted.</param>
        /// <returns>All response IDs that have voted category <paramref name="category"/>.</returns>
        public static IEnumerable<string> GetResponseIdsForCategory(QuestionType question, int category)
        {
            if (question == null)
                throw new ArgumentNullException("question");
            if (category <= 0)
                throw new ArgumentException(ResourceStrings.GetString(70944) + category + ResourceStrings.GetString(6618));
            if (!question.Categorizing)
                throw new ArgumentException("GetCategorizingAnswerIndicesForCategory can only be called on CategorizingQuestions!");
            if (!IsSupportedQuestion(question))
                throw new ArgumentException("Can only compute score for multiple choice missing question, was " + question.SlideType);
            // The argument checks run immediately, but the query is deferred. Part[0] throws
            // IndexOutOfRangeException for a response without parts, and that only happens when
            // the result is enumerated. Only the first part is compared to the category.
            return question.Responses.Response
                .Where(response => response.Part[0].IntVal == category)
                .Select(response => response.ID);
        }

        /// <summary>
        /// Returns the participantIDs for the respondents whose first part chose category <paramref name="category"/> for question <paramref name="question"/>.
        /// </summary>
        /// <param name="question">The question under consideration.</param>
        /// <param name="category">The category that should be counted.</param>
        /// <returns>All participant IDs that have voted category <paramref name="category"/>.</returns>
        public static IEnumerable<int> GetRespondentIdsForCategory(QuestionType question, int category)
        {
            if (question == null)
                throw new ArgumentNullException("question");
            if (category <= 0)
                throw new ArgumentException(ResourceStrings.GetString(70944) + category + ResourceStrings.GetString(6618));
            if (!question.Categorizing)
                throw new ArgumentException("GetCategorizingAnswerIndicesForCategory can only be called on CategorizingQuestions!");
            if (!IsSupportedQuestion(question))
                throw new ArgumentException("Can only compute score for multiple choice missing question, was " + question.SlideType);
            // As in GetResponseIdsForCategory, only the first part decides, and a response without
            // parts throws on enumeration.
            return question.Responses.Response
                .Where(response => response.Part[0].IntVal == category)
                .Select(response => response.RespondentID);
        }

        /// <summary>
        /// Filters out only categorizing questions from <paramref name="questions"/>
        /// </summary>
        /// <param name="questions"></param>
        /// <returns></returns>
        public static IEnumerable<QuestionType> FilterCategorizingQuestions(IEnumerable<QuestionType> questions)
        {
            if (questions == null)
            {
                throw new ArgumentNullException("questions");
            }
            return from question
                       in questions
                   where question.Categorizing
                   select question;
        }

        public static ExportFormat GetQuestionSetKind(ORSession currentSession)
        {
            // A null session throws NullReferenceException here. Option0 means there are no
            // questions at all.
            if (currentSession.Questions.Length == 0)
            {
                return ExportFormat.Option0;
            }
            else
            {
                int questions_Length = currentSession.Questions.Length;
                var anonymousQuestions = FilterAnonymousQuestions(currentSession.Questions);
                int anonymousQuestions_Count = anonymousQuestions.Count();
                // Option1 means every question passes the filter, Option3 means some do, and
                // Option2 means none do.
                if (anonymousQuestions_Count > 0)
                {
                    if (anonymousQuestions_Count == questions_Length)
                    {
                        return ExportFormat.Option1;
                    }
                    else
                    {
                        return ExportFormat.Option3;
                    }
                }
                else
                {
                    return ExportFormat.Option2;
                }
            }
        }

        public static IEnumerable<QuestionType> FilterSupportedQuestions(IEnumerable<QuestionType> questions)
        {
            // The result is lazy, and a null element throws from IsSupportedQuestion only when the
            // result is enumerated.
            return questions.Where(question => IsSupportedQuestion(question));
        }

        public static IEnumerable<QuestionType> FilterAnonymousSupportedQuestions(IEnumerable<QuestionType> questions)
        {
            return questions.Where(question => question.Anonymous && IsSupportedQuestion(question));
        }

        public static IEnumerable<QuestionType> FilterAnonymousQuestions(IEnumerable<QuestionType> questions)
        {
            if (questions == null) throw new ArgumentNullException("questions");
            // This keeps every anonymous question and applies no slide-type check.
            return questions.Where(question => question.Anonymous);
        }

        public static IEnumerable<QuestionType> FilterNonAnonymousSupportedQuestions(IEnumerable<QuestionType> questions)
        {
            if (questions == null) throw new ArgumentNullException("questions");
            return questions.Where(question => !question.Anonymous && IsSupportedQuestion(question));
        }

        public static IEnumerable<QuestionType> FilterNonAnonymousQuestions(IEnumerable<QuestionType> questions)
        {
            if (questions == null) throw new ArgumentNullException("questions");
            return questions.Where(question => !question.Anonymous);
        }

        /// <summary>
        /// Returns those questions that contain a response with the ID <paramref name="responseId"/>.
        /// </summary>
        public static IEnumerable<QuestionType> FilterQuestionsByResponseId(string responseId, IEnumerable<QuestionType> questions)
        {
            if (responseId == null) throw new ArgumentNullException(ResourceStrings.GetString(8917));
            if (questions == null) throw new ArgumentNullException("questions");
            // Questions are scanned lazily. Each match needs one pass over that question's
            // responses.
            return questions.Where(question => question.Responses.Response.Any(response => response.ID == responseId));
        }

        /// <summary>
        /// Returns the respondents of <paramref name="respondentList"/> that reference the group <paramref name="group"/>.
        /// </summary>
        public static IEnumerable<RespondentType> GetRespondentsInGroup(RespondentGroupType group, RespondentListType respondentList)
        {
            if (group == null) throw new ArgumentNullException(ResourceStrings.GetString(71119));
            if (respondentList == null) throw new ArgumentNullException(ResourceStrings.GetString(71164));
            // A respondent is kept if any of its group references carries the group's ID.
            return respondentList.Respondents.Where(
                respondent => respondent.GroupReferences.Select(groupRef => groupRef.ID).Contains(group.ID));
        }

        /// <summary>
        /// Counts the votes per answer of <paramref name="question"/>, weighted by rank if the question is a priority ranking.
        /// </summary>
        public static CountDistribution DoScoreRunningVariableStuff(QuestionType question, bool inclDefaultAnswer, ORSession session)
        {
            if (question == null)
                throw new ArgumentNullException("question");
            if (!IsSupportedQuestion(question)) throw new ArgumentException("Can only compute score for multiple choice missing question, was " + question.SlideType);
            if (question.Answers == null)
                throw new ArgumentException("Question is missing Answers!");
            if (question.Answers.Length == 0)
                throw new ArgumentException("Question is missing Answers!");
            if (session == null) throw new ArgumentNullException("session");

            // Rank weighting is switched on exactly when the question is a priority ranking.
            return DoScoreRunningVariableStuff(question, question.PrioRanking, inclDefaultAnswer, session);
        }

        /// <summary>
        /// Counts the votes per answer of <paramref name="question"/>.
        /// </summary>
        public static CountDistribution DoScoreRunningVariableStuff(QuestionType question, bool currentRankings, bool inclDefaultAnswer, 
            ORSession session)
        {
            if (question == null)
                throw new ArgumentNullException("question");
            if (!IsSupportedQuestion(question)) throw new ArgumentException("Can only compute score for multiple choice missing question, was " + question.SlideType);
            if (question.Answers == null)
                throw new ArgumentException("Question is missing Answers!");
            if (question.Answers.Length == 0)
                throw new ArgumentException("Question is missing Answers!");
            if(session == null) throw new ArgumentNullException("session");

            int noOfAnswers = question.Answers.Length;

            QuestionTypeResponses responses = question.Responses;
            // A question read from a file without Response elements has no array: no responses.
            var respondentList = new List<ResponseType>(responses.Response ?? new ResponseType[0]);

            // when default-answer are not computed this one is of no importance. 
            DefaultAnswerOption defaultOption = DefaultAnswerOption.None;
            // Default answers are applied only when requested and only for non-anonymous
            // questions. Otherwise CalculateVoteWeights would reject them.
            if (inclDefaultAnswer && !question.Anonymous)
            {
                // default does not exist for anonymous questions.
                defaultOption = GetDefaultAnswerOption(question);
            }

            int[] returnArray = CalculateVoteWeights(noOfAnswers, respondentList, question.Anonymous, currentRankings, defaultOption, session);
            CountDistribution pair = new CountDistribution(returnArray);
            return pair;
        }

        /// <summary>
        /// Returns the option of the first answer marked as default answer, or <code>DefaultAnswerOption.None</code>.
        /// </summary>
        public static DefaultAnswerOption GetDefaultAnswerOption(QuestionType question)
        {
            if (question == null)
                throw new ArgumentNullException("question");
            if (!IsSupportedQuestion(question)) throw new ArgumentException("Can only compute score for multiple choice missing question, was " + question.SlideType);
            
            AnswerType[] answers = question.Answers;
            if (answers == null)
                throw new ArgumentException("Question is missing Answers!");
            if (answers.Length == 0)
                throw new ArgumentException("Question is missing Answers!");
            for (int idx = 0; idx < answers.Length; idx++)
            {
                var ans = answers[idx];
                if (ans.DefaultAnswer)
                {
                    // The first answer maps to value 1, which matches the 1-based IntVal of
                    // response parts. This relies on the enum values equalling the answer numbers,
                    // with None outside that range.
                    return (DefaultAnswerOption)(idx + 1);
                }

            }
            return DefaultAnswerOption.None;
        }

        /// <summary>
        /// Returns the distinct text answers of a free text question, ignoring case.
        /// </summary>
        public static List<string> GetDistinctPartStrings(QuestionType question)
        {
            if (question == null) throw new ArgumentNullException("question");
            if (!IsFreeTextQuestion(question)) throw new ArgumentException("Can only compute score for multiple choice missing question, was " + question.SlideType);
            IEnumerable<string> texts = from response in question.Responses.Response
                                        from part in response.Part
                                        select part.StringVal;
            // Case-insensitive distinct keeps the spelling that occurs first. For example, "Yes"
            // and "yes" yield only "Yes".
            return texts.Distinct(StringComparer.InvariantCultureIgnoreCase).ToList();
        }

        /// <summary>
        /// Counts the text answers of a free text question that equal <paramref name="partString"/>, ignoring case.
        /// </summary>
        public static int CountPartsWithString(QuestionType question, string partString)
        {
            if (question == null) throw new ArgumentNullException("question");
            if (!IsFreeTextQuestion(question)) throw new ArgumentException("Can only compute score for multiple choice missing question, was " + question.SlideType);
            // A null partString makes Equals return false for every part, so the count is 0. A
            // part with a null StringVal throws NullReferenceException.
            IEnumerable<ResponsePartType> matches = from response in question.Responses.Response
                                                    from responsePart in response.Part
                                                    where responsePart.StringVal.Equals(partString, StringComparison.InvariantCultureIgnoreCase)
                                                    select responsePart;
            return matches.Count();
        }

        /// <summary>
        /// Returns the distinct participant IDs of all respondents of the non-anonymous <paramref name="questions"/>.
        /// </summary>
        public static List<int> GetDistinctRespondentIds(IEnumerable<QuestionType> questions)
        {
            if (questions == null) throw new ArgumentNullException("questions");
            HashSet<int> respondentIds = new HashSet<int>();
            foreach (QuestionType question in questions)
            {
                // The first anonymous question aborts the whole call, even if earlier questions
                // were already merged into the set.
                if (question.Anonymous)
                {
                    throw new ArgumentException(ResourceStrings.GetString(71385));
                }
                respondentIds.UnionWith(question.Responses.Response.Select(response => response.RespondentID));
            }
            return respondentIds.ToList();
        }

        /// <summary>
        /// Returns the distinct response IDs of all <paramref name="questions"/>.
        /// </summary>
        public static HashSet<string> GetDistinctResponseIds(IEnumerable<QuestionType> questions)
        {
            if (questions == null) throw new ArgumentNullException("questions");
            HashSet<string> responseIds = new HashSet<string>();
            foreach (QuestionType question in questions)
            {
                responseIds.UnionWith(question.Responses.Response.Select(response => response.ID));
            }
            return responseIds;
        }

        public static HashSet<string> GetResponseIdSet(QuestionType question)
        {
            if (question == null) throw new ArgumentNullException("question");
            List<string> responseIds = question.Responses.Response.Select(response => response.ID).ToList();
            return new HashSet<string>(responseIds);
        }

        public static IEnumerable<int> GetPartIntValues(ResponseType response)
        {
            if (response == null) throw new ArgumentNullException(ResourceStrings.GetString(8900));
            return response.Part.Select(part => part.IntVal);
        }

        public static IEnumerable<string> GetPartStringValues(ResponseType response)
        {
            if (response == null) throw new ArgumentNullException(ResourceStrings.GetString(8900));
            return response.Part.Select(part => part.StringVal);
        }

        /// <summary>
        /// Counts the parts of all responses of <paramref name="question"/>.
        /// </summary>
        public static int CountResponseParts(QuestionType question)
        {
            if (question == null) throw new ArgumentNullException("question");
            IEnumerable<ResponsePartType> parts = from response in question.Responses.Response
                                                  from part in response.Part
                                                  select part;
            return parts.Count();
        }

        /// <summary>
        /// Returns the response with the ID <paramref name="responseId"/> to question <paramref name="currentQuestion"/>
        /// or <c>null</c> if there is no such response.
        /// </summary>
        /// <param name="responseId">The response id of interest</param>
        /// <param name="currentQuestion">The question of interest</param>
        /// <returns>The response under consideration or <c>null</c> if no response was found.</returns>
        public static ResponseType FindResponseById(string responseId, QuestionType currentQuestion)
        {
            if (responseId == null) throw new ArgumentNullException(ResourceStrings.GetString(8917));
            if (currentQuestion == null) throw new ArgumentNullException("question");

            // SingleOrDefault throws InvalidOperationException if two responses share the ID. It
            // returns null if none matches.
            var searchResults = currentQuestion.Responses.Response.Where(ans => ans.ID == responseId).SingleOrDefault();

            return searchResults;
        }

        public static double GetResponseElapsedSeconds(ResponseType response, QuestionType currentQuestion)
        {
            if (response == null) throw new ArgumentNullException("response");
            if (currentQuestion == null) throw new ArgumentNullException("question");

            long NOW = response.Time;
            // The difference is divided by 10,000,000 units per second. For example, a Time that
            // is 25,000,000 after PollStart gives 2.5 seconds.
            return (double)(NOW - currentQuestion.Responses.PollStart) / (1000.0 * 1000 * 10);
        }

        /// <summary>
        /// Returns an <see cref="Interval"/> that reflects the interval within which the accumulated score in this session
        /// can possibly be. The values are independent of the number of respondents. I.e. the minimum value does not mean that one
        /// respondent has a score of minimum value.
        /// </summary>
        /// <param name="question"></param>
        /// <returns></returns>
        public static Interval GetScoreRange(QuestionType question)
        {
            // The range covers one respondent's possible total and does not depend on how many
            // responded.
            if (question == null)
                throw new ArgumentNullException("check of question type internal error: null question", ResourceStrings.GetString(6981));
            Interval av;
            if (IsSupportedQuestion(question))
            {
                double accMax = 0;
                double accMin = 0;

                var values = Array.ConvertAll(question.Answers, ans => ans.Points).ToList();
                values.Sort();
                // sorted ascending and reversed
                var values_Reverse = new List<double>(values);
                values_Reverse.Reverse();
                int multipleResponses = question.MultipleResponses;
                // For example, take points {-1, 2, 5}. With a single response the range is [-1,
                // 5]. With 2 responses and duplicates allowed it is [-2, 10]. Without duplicates
                // it is [1, 7], the two lowest and the two highest summed. If MultipleResponses
                // exceeds the answer count, Take simply uses all answers.
                if (multipleResponses == 1)
                {
                    // basic slide - single response only
                    accMax = values.Max();
                    accMin = values.Min();
                }
                else if (multipleResponses > 1)
                {
                    if (question.DuplicatesAllowed)
                    {
                        accMax = values.Max()*multipleResponses;
                        accMin = values.Min()*multipleResponses;
                    }
                    else
                    {
                        accMax = values_Reverse.Take(multipleResponses).Sum();
                        accMin = values.Take(multipleResponses).Sum();
                    }
                }
                else if(multipleResponses == -1)
                {
                    mLog.Debug("free text answers need to be treated separately!");
                    accMin = accMax = 0;
                }
                else
                {
                    throw new Exception("Should never happen: questionType.MultipleResponses != [-1, 1, 2, 3, 4, ...]"+multipleResponses + ResourceStrings.GetString(7867));
                }
                av = new Interval(accMin, accMax);
            }
            else
            {
                // Unsupported slide types always yield [0, 0] rather than an exception.
                av = new Interval(0, 0);
            }
            return av;
        }

        public static double SumPointsForAnswers(IEnumerable<int> indices, QuestionType currentQuestion)
        {
            if (indices == null) throw new ArgumentNullException("indices");
            if (currentQuestion == null) throw new ArgumentNullException("question");
            if (!IsSupportedQuestion(currentQuestion)) throw new ArgumentException("Can only compute score for multiple choice missing question, was " + currentQuestion.SlideType);
            double accumulated = 0;
            // Indices are 1-based. An index of 0 or one above the answer count throws
            // IndexOutOfRangeException.
            foreach (int idx in indices)
            {
                // assuming the index to be 1-based. Choosing the 0th element should throw exception.
                double tmpPts = currentQuestion.Answers[idx-1].Points;
                accumulated += tmpPts;
            }
            return accumulated;
        }

        public static double SumPointsForAnswers(IEnumerable<string> answerTexts, QuestionType currentQuestion)
        {
            if (answerTexts == null) throw new ArgumentNullException("indices");
            if (currentQuestion == null) throw new ArgumentNullException("question");
            if (!IsFreeTextQuestion(currentQuestion)) throw new ArgumentException("Can only compute score for multiple choice missing question, was " + currentQuestion.SlideType);
            double accumulated = 0;
            foreach (string ansText in answerTexts)
            {
                double tmpPts = 0;
                accumulated += tmpPts;
            }
            return accumulated;
        }

        /// <summary>
        /// Sums the scores of the response <paramref name="responseId"/> over all supported <paramref name="questions"/>.
        /// </summary>
        public static double SumQuestionScoresForId(string responseId, IEnumerable<QuestionType> questions)
        {
            if (responseId == null) throw new ArgumentNullException(ResourceStrings.GetString(8917));
            if (questions == null) throw new ArgumentNullException(ResourceStrings.GetString(72252));
            double accumulated = 0;
            // Unsupported questions and questions without a response with this ID each contribute
            // 0 to the sum.
            foreach (QuestionType question in questions)
            {
                double score = 0;
                if (IsSupportedQuestion(question))
                {
                    score = GetQuestionScoreForId(responseId, question);
                }
                accumulated += score;
            }
            return accumulated;
        }

        /// <summary>
        /// Returns the score of the response <paramref name="responseId"/> to <paramref name="question"/>.
        /// </summary>
        public static double GetQuestionScoreForId(string responseId, QuestionType question)
        {
            if (responseId == null) throw new ArgumentNullException(ResourceStrings.GetString(8917));
            if (question == null) throw new ArgumentNullException("check of question type internal error: null question");
            if (!IsSupportedQuestion(question)) throw new ArgumentException("Can only compute score for multiple choice missing question, was " + question.SlideType);
            IEnumerable<int> indices = GetPartIntValues(responseId, question);
            return SumPointsForAnswers(indices, question);
        }

        /// <summary>
        /// Returns the chosen answer indices of the response <paramref name="responseId"/>, or an empty list if there is no such response.
        /// </summary>
        public static IEnumerable<int> GetPartIntValues(string responseId, QuestionType question)
        {
            if (question == null) throw new ArgumentNullException("question");
            if (!IsSupportedQuestion(question)) throw new ArgumentException("Can only compute score for multiple choice missing question, was " + question.SlideType);
            ResponseType response = FindResponseById(responseId, question);
            if (response == null)
            {
                // A missing response yields an empty list, so its score sums to 0 instead of
                // throwing.
                return new List<int>();
            }
            return GetPartIntValues(response);
        }

        /// <summary>
        /// Returns the participant IDs of the respondents that selected answer <paramref name="answerIndex"/>.
        /// </summary>
        public static List<int> GetRespondentIdsForSlide(QuestionResult result, int answerIndex)
        {
            if (result == null) throw new ArgumentNullException(ResourceStrings.GetString(16213));
            QuestionType question = result.Question;
            if (!IsSupportedQuestion(question)) throw new ArgumentException("Can only compute score for multiple choice missing question, was " + question.SlideType);
            if (question.Anonymous) throw new ArgumentException(ResourceStrings.GetString(71385));
            List<QuestionAnswer> answers = result.Responses;
            List<int> respondentIds = new List<int>();
            foreach (QuestionAnswer answer in answers)
            {
                List<int> selectedIndexes = answer.SelectedIndexes;
                // answerIndex is compared to SelectedIndexes as it is, with no conversion between
                // 0-based and 1-based indices.
                if (selectedIndexes.Contains(answerIndex))
                {
                    Respondent scoring = answer.Scoring;
                    RespondentType respondent = scoring.RespondentData;
                    respondentIds.Add(respondent.ID);
                }
            }
            return respondentIds;
        }

        /// <summary>
        /// Returns the response IDs of the anonymous responses that selected answer <paramref name="answerIndex"/>.
        /// </summary>
        public static List<string> GetResponseIdsForSlide(QuestionResult result, int answerIndex)
        {
            if (result == null) throw new ArgumentNullException(ResourceStrings.GetString(16213));
            QuestionType question = result.Question;
            if (question == null) throw new ArgumentNullException("question");
            if (!IsSupportedQuestion(question)) throw new ArgumentException("Can only compute score for multiple choice missing question, was " + question.SlideType);
            if (!question.Anonymous) throw new ArgumentException(ResourceStrings.GetString(72271));
            List<QuestionAnswer> answers = result.Responses;
            List<string> responseIds = new List<string>();
            foreach (QuestionAnswer answer in answers)
            {
                ResponseType response = answer.Response;
                IEnumerable<int> selectedIndexes = GetPartIntValues(response);
                // The part values are 1-based answer numbers, so answerIndex must be 1-based here.
                if (selectedIndexes.Contains(answerIndex))
                {
                    responseIds.Add(response.ID);
                }
            }
            return responseIds;
        }

        /// <summary>
        /// Returns the participant IDs of the respondents that gave the text answer <paramref name="partString"/>.
        /// </summary>
        public static List<int> GetPartOrdinals(QuestionType question, string partString)
        {
            if (question == null) throw new ArgumentNullException("question");
            if (!IsFreeTextQuestion(question)) throw new ArgumentException("Can only compute score for multiple choice missing question, was " + question.SlideType);
            if (partString == null) throw new ArgumentNullException("response");
            if (question.Anonymous) throw new ArgumentException(ResourceStrings.GetString(71385));
            // This comparison is exact and case-sensitive, unlike CountPartsWithString. A
            // respondent with two matching parts is listed twice.
            IEnumerable<int> respondentIds = from r in question.Responses.Response
                                             from rp in r.Part
                                             where rp.StringVal == partString
                                             select r.RespondentID;
            return respondentIds.ToList();
        }

        /// <summary>
        /// Returns the response IDs of the responses that gave the text answer <paramref name="partString"/>.
        /// </summary>
        public static List<string> GetMatchingPartStrings(QuestionType question, string partString)
        {
            if (question == null) throw new ArgumentNullException("question");
            if (!IsFreeTextQuestion(question)) throw new ArgumentException("Can only compute score for multiple choice missing question, was " + question.SlideType);
            if (partString == null) throw new ArgumentNullException("response");
            // The comparison is exact and case-sensitive. A response with several matching parts
            // appears once per match.
            IEnumerable<string> responseIds = from r in question.Responses.Response
                                              from rp in r.Part
                                              where rp.StringVal == partString
                                              select r.ID;
            return responseIds.ToList();
        }

        /// <summary>
        /// Returns the answer bullet labels of <paramref name="question"/>, one per character of its bullet style.
        /// </summary>
        public static IEnumerable<string> GetBulletStyleLabels(IEnumerable<int> indices, QuestionType question)
        {
            if (question == null)
                throw new ArgumentNullException("check of question type internal error: null question", ResourceStrings.GetString(6981));
            string bulletStyle = question.PPAnswerBulletStyle;
            return bulletStyle.Select(bullet => bullet.ToString());
        }

        /// <summary>
        /// Returns the last question of the slide group identified by <paramref name="key"/>, or <c>null</c> if there is no such group.
        /// </summary>
        public static QuestionType FindQuestionForShape(GuidKey key, Presentation presentation)
        {
            if (key == null) throw new ArgumentNullException(ResourceStrings.GetString(72324));
            if (presentation == null) throw new ArgumentNullException(ResourceStrings.GetString(70915));
            ResponseAggregator aggregator = presentation.Aggregator;
            QuestionSequence slideGroup = aggregator.GetSlideGroup(key.Value);
            QuestionType question = null;
            if (slideGroup != null)
            {
                List<QuestionResult> results = slideGroup.Questions;
                // Last throws InvalidOperationException if the slide group has no question
                // results.
                QuestionResult lastResult = results.Last();
                question = lastResult.Question;
            }
            return question;
        }

        /// <summary>
        /// Decides whether two questions have the same content. Slide IDs are compared only if <paramref name="compareIds"/> is set.
        /// </summary>
        public static bool AreQuestionsEquivalent(QuestionType first, QuestionType second, bool compareIds)
        {
            if (first == null)
                throw new ArgumentNullException(ResourceStrings.GetString(72377), ResourceStrings.GetString(6981));
            if (second == null)
                throw new ArgumentNullException(ResourceStrings.GetString(72396), ResourceStrings.GetString(6981));
            if (compareIds)
            {
                if (first.PPSlideID != second.PPSlideID) return false;
                if (!first.SlideGUID.Equals(second.SlideGUID)) return false;
            }
            // The question text is compared with an invariant-culture, case-insensitive
            // comparison. Answer texts further down use an ordinal, case-insensitive comparison.
            if (!first.Text.Equals(second.Text, StringComparison.InvariantCultureIgnoreCase)) return false;
            if (!first.SlideType.Equals(second.SlideType)) return false;
            if (first.Anonymous != second.Anonymous) return false;
            // The SlideType values are already equal at this point, so both questions are
            // supported or neither is.
            if (IsSupportedQuestion(first))
            {
                if (first.Answers.Length != second.Answers.Length) return false;
                List<AnswerType> firstAnswers = first.Answers.ToList();
                List<AnswerType> secondAnswers = second.Answers.ToList();
                List<string> firstTexts = firstAnswers.ConvertAll(answer => answer.Text);
                List<string> secondTexts = secondAnswers.ConvertAll(answer => answer.Text);
                // Answers must match in the same order. The same answers in a different order
                // count as different.
                if (!firstTexts.SequenceEqual(secondTexts, StringComparer.OrdinalIgnoreCase)) return false;
                if (first.Categorizing != second.Categorizing) return false;
                if (first.PrioRanking != second.PrioRanking) return false;
                if (first.DuplicatesAllowed != second.DuplicatesAllowed) return false;
                if (!first.MultipleResponses.Equals(second.MultipleResponses)) return false;
            }
            return true;
        }

        /// <summary>
        /// Converts the votes in <paramref name="respondentResponses"/> into an array of integers, one count per answer.
        /// </summary>
        /// <param name="categoryCount">The number of answers the question has.</param>
        /// <param name="respondentResponses">The collection of responses.</param>
        /// <param name="anonymous">Determines whether this is an anonymous question, in which case voting weights and
        /// default answers are not applied.</param>
        /// <param name="weighted">Flag, whether votes are weighted by their rank: the first ranked vote counts 10,
        /// the second 9 and so on.</param>
        /// <param name="defaultOption">Determines which answer the respondents without a response are counted for.
        /// If <paramref name="anonymous"/> is true, and the <paramref name="defaultOption"/>
        /// is different from <code>DefaultAnswerOption.None</code> an exception is thrown.</param>
        /// <param name="session">The session the responses belong to.</param>
        /// <returns>array of ints, where the value at index i is the weighted count of answer i+1.</returns>
        public static int[] CalculateVoteWeights(int categoryCount,
          IList<ResponseType> respondentResponses,
          bool anonymous, bool weighted,
          DefaultAnswerOption defaultOption, ORSession session)
        {
            // The answer count must be between 1 and 10. The rank weighting below runs from 10
            // down to 1, so at most ten ranks carry a positive weight.
            if (categoryCount < 1)
                throw new ArgumentException(ResourceStrings.GetString(72415) + categoryCount + ResourceStrings.GetString(6618));
            if (categoryCount > 10)
                throw new ArgumentException(ResourceStrings.GetString(72415) + categoryCount + ResourceStrings.GetString(58684));

            // Default answers need the session's respondent list, and anonymous responses carry no
            // respondent link. So this combination is rejected before any counting starts.
            if (defaultOption != DefaultAnswerOption.None && anonymous)
                throw new ArgumentException("there is no default value(s) for anonymous questions. passed " + defaultOption + ".");

            if (respondentResponses == null)
                throw new ArgumentNullException("responses");
            if (session == null) throw new ArgumentNullException("session");
            int[] scores = new int[categoryCount];

            // determine un-voted-option (->: not-voted -> not in list -> not considered in scoring) 
            IDictionary<int, RespondentType> votedParticipants = null;
            IDictionary<int, RespondentType> nonVotedParticipants = null;
            // The two dictionaries are built only for non-anonymous questions. The anonymous path
            // never reads them, so they stay null there.
            if (!anonymous)
            {
                votedParticipants = RespondentListHelper.ToRespondentDictionary(session.RespondentList);
                nonVotedParticipants = new Dictionary<int, RespondentType>();
            }

            foreach (ResponseType respondentResponse in respondentResponses)
            {
                int participantWeight = 1;

                if (!anonymous)
                {
                    // The indexer throws KeyNotFoundException if a response names a respondent ID
                    // that is missing from the session's respondent list.
                    var participant = votedParticipants[respondentResponse.RespondentID];
                    // Despite its name, this dictionary collects the respondents who did vote. Add
                    // throws ArgumentException if the same respondent has two responses to this
                    // question.
                    nonVotedParticipants.Add(participant.ID, participant);
                    // assume weight of all participants to be "1" unless otherwise specified in the RespondentType instance
                    // of the current response.
                    if (participant.VotingWeightSpecified) participantWeight = participant.VotingWeight;
                }
                for (int it = 0; it < respondentResponse.Part.Length; it++)
                {
                    ResponsePartType answerPart = respondentResponse.Part[it];
                    if (!answerPart.IntValSpecified)
                    {
                        throw new ArgumentException("This score-running-variable-operationsonly works for MCQ-responses");
                    }
                    int voteIdx = answerPart.IntVal;

                    // Only the upper bound is checked here. An index of 0 or below fails further
                    // down at scores[answerIdx] with IndexOutOfRangeException.
                    if (voteIdx > categoryCount)
                        throw new ArgumentException(
                            "computing scores for answers: cannot compute score for answer section with index greater than" +
                            "number of answer sections! noOfAnswers=" + categoryCount + " but citType.intVal=" + voteIdx);

                    int addScore = 1;
                    if (weighted)
                    {
                        // The part position is the rank. For example, the first part adds 10 and
                        // the third adds 8. With a voting weight of 3, the third part then adds 24
                        // in total.
                        addScore = addScore * (10 - it);
                    }
                    if (!anonymous)
                    {
                        addScore *= participantWeight;
                    }
                    // A vote for answer 1 lands in scores[0], so the returned array keeps the
                    // order of the answers.
                    int answerIdx = voteIdx - 1; // answer indices are 1-based 
                    scores[answerIdx] += addScore;
                }
            }
            int ctype_DefaultIdx = (int)defaultOption;
            // Every respondent in the session list who sent no response is counted for the default
            // answer. A default index above categoryCount is skipped without error.
            if (!anonymous && defaultOption != DefaultAnswerOption.None)
            {
                // considered on all nonVoted participants
                if (ctype_DefaultIdx <= categoryCount)
                {
                    int answerIdx = ctype_DefaultIdx - 1;
                    // The loop runs over the whole respondent list and skips those who voted. This
                    // leaves only the non-voters.
                    foreach (RespondentType nonVoted in votedParticipants.Values)
                    {
                        if (nonVotedParticipants.ContainsKey(nonVoted.ID)) continue;
                        int tmpVal = RespondentWeight_Helper(nonVoted, weighted);
                        scores[answerIdx] += tmpVal;
                    }
                }
            }
            // scores are directly maintaining order of answers, no index operation necessary here.
            return scores;
        }

        /// <summary>
        /// A non-voter is counted as if the default were ranked first. So the count is 10 when
        /// weighted, times the voting weight. For example, a weight of 2 adds 20, or 2 when
        /// unweighted.
        /// </summary>
        private static int RespondentWeight_Helper(RespondentType nonVoted, bool weighted)
        {
            int tmpScore = 1;
            if (nonVoted.VotingWeightSpecified)
            {
                tmpScore = nonVoted.VotingWeight;
            }
            int tmpVal = 1;
            if (weighted)
            {
                tmpVal *= 10;
            }
            tmpVal *= tmpScore;
            return tmpVal;
        }

        /// <summary>
        /// Decides whether a question is a question slide, an attendance slide or an unlimited responses slide, i.e. whether it
        /// is one of the questions that are accepted in scoring.
        /// </summary>
        /// <param name="question">The question whose type should be checked.</param>
        /// <returns>True, if the specified question <paramref name="question"/> has one of these slide types.</returns>
        public static bool IsSupportedQuestion(QuestionType question)
        {
            if (question == null) 
                throw new ArgumentNullException("check of question type internal error: null question");
            // SlideType is a string, compared case-sensitively with the enum member names.
            return question.SlideType == ORSlideType.OR_QUESTION_SLIDE.ToString() ||
                    question.SlideType == ORSlideType.OR_ATTENDANCE_SLIDE.ToString() ||
                    question.SlideType == ORSlideType.OR_UNLIMITED_RESPONSES_SLIDE.ToString();
        }

        /// <summary>
        /// Decides whether <paramref name="questionType"/> is multiple choice or priority ranking.
        /// </summary>
        public static bool IsRankingOrOther(QuestionTypeEnum questionType)
        {
            return questionType == QuestionTypeEnum.MultipleChoice ||
                   questionType == QuestionTypeEnum.PriorityRanking;
        }

        /// <summary>
        /// Decides whether a question is of the type free text or short answer, i.e. whether it
        /// is one of the questions that cannot be scored and can be answered freely by every respondent.
        /// </summary>
        /// <param name="question">The question whose type should be checked.</param>
        /// <returns>True, if the specified question <paramref name="question"/> is of type free text
        /// or short answer.</returns>
        public static bool IsFreeTextQuestion(QuestionType question)
        {
            if (question == null) throw new ArgumentNullException("check of question type internal error: null question");
            // These slide types are the ones that cannot be scored. Supported and free-text types
            // never overlap.
            return question.SlideType == ORSlideType.OR_FREE_TEXT_SLIDE.ToString() ||
                   question.SlideType == ORSlideType.OR_SHORT_ANSWER_SLIDE.ToString();
        }

        public static bool IsFreeTextType(QuestionTypeEnum questionType)
        {
            return questionType == QuestionTypeEnum.FreeText;
        }

        #endregion
    }
}
