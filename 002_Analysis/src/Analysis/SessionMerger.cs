namespace Analysis
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SelnoNia.Application_Core.XML.Binding;
    using log4net;

    /// <summary>
    /// Merges the questions, respondents and responses of several ORSession objects into one output session.
    /// </summary>
    public class SessionMerger
    {
        /// <summary>
        /// Generated response identifiers start at this value and count upward. Lower values are
        /// never handed out by GenerateNewResponseIdentifier or GenerateNewIdentifier.
        /// </summary>
        private const int RESERVED_IDS = 2;
        /// <summary>
        /// Our logger
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(SessionMerger));

        /// <summary>
        /// Resets a session to the latest version with no questions and an empty RespondentList.
        /// </summary>
        /// <param name="Session">The session to reset.</param>
        public static void ResetSession(ORSession Session)
        {
            if (Session == null) throw new ArgumentNullException(ResourceStrings.GetString(36620));
            // The version is set to the latest schema, whatever version the session had before.
            Session.SessionVersion = (decimal)SessionSchemaCache.SessionLatest.Version;
            Session.Questions = new QuestionType[0];
            RespondentListType RespondentList = new RespondentListType();
            // The new list is initialized before it is attached, so the session never holds an
            // uninitialized respondent list.
            RespondentListMerger.Initialize(RespondentList);
            Session.RespondentList = RespondentList;
        }

        /// <summary>
        /// Finds the total number of Questions present in a List of ORSessions
        /// </summary>
        /// <param name="Sessions"></param>
        /// <returns></returns>
        public static int CountQuestions(List<ORSession> Sessions)
        {
            if (Sessions == null) throw new ArgumentNullException(ResourceStrings.GetString(36635));
            // An empty list is rejected rather than counted as zero.
            if (Sessions.Count == 0) throw new ArgumentException(ResourceStrings.GetString(36662));
            int Count = 0;
            foreach (ORSession session in Sessions)
            {
                QuestionType[] Questions = session.Questions;
                // A session with no question array counts as zero.
                if (Questions == null)
                    continue;
                Count += Questions.Length;
            }

            return Count;
        }

        /// <summary>
        /// Finds the total number of Respondents present in a List of ORSessions
        /// </summary>
        /// <param name="Sessions"></param>
        /// <returns></returns>
        public static int CountRespondents(List<ORSession> Sessions)
        {
            if (Sessions == null) throw new ArgumentNullException(ResourceStrings.GetString(36635));
            if (Sessions.Count == 0) throw new ArgumentException(ResourceStrings.GetString(36662));

            int Count = 0;

            foreach (ORSession session in Sessions)
            {
                RespondentListType RespList = session.RespondentList;
                // RespondentList must be non-null for every session. Only a null Respondents array
                // is skipped.
                RespondentType[] Respondents = RespList.Respondents;
                if (Respondents == null)
                    continue;

                Count += Respondents.Length;
            }

            return Count;
        }

        /// <summary>
        /// Merges a List of ORSessions.
        /// </summary>
        /// <param name="Sessions">A List of ORSessions.</param>
        /// <param name="Output">The ORSession output object to merge the response data</param>
        public static void MergeSession(List<ORSession> Sessions, ORSession Output)
        {
            if (Output == null) throw new ArgumentNullException(ResourceStrings.GetString(36727));
            if (Sessions == null) throw new ArgumentNullException(ResourceStrings.GetString(36635));
            log.Debug(String.Concat(ResourceStrings.GetString(36766), Sessions.Count, ResourceStrings.GetString(36839)));

            // Work on copies of the sessions:
            Sessions = Sessions.ConvertAll(X => (ORSession)ArrayHelper.DeepClone(X));

            // A question read or copied through XML without Response elements has no array; the
            // merge enumerates the responses of every question, so such a question gets an empty
            // one, as the version 1 converter gives it.
            foreach (QuestionType Question in Sessions.Concat(new[] { Output }).Where(X => X.Questions != null).SelectMany(X => X.Questions))
            {
                if (Question.Responses.Response == null)
                    Question.Responses.Response = new ResponseType[0];
            }

            // Duplicates are removed from the output first, so every later equivalence match finds
            // a single target question.
            RemoveDuplicateQuestions(Output);

            RespondentListType MergedRespondents = Output.RespondentList;

            // Only the response IDs of the anonymous questions are collected. Anonymous
            // response IDs are then generated to avoid that set.
            IEnumerable<QuestionType> MergedQuestions = ResponseScoring.FilterAnonymousQuestions(Output.Questions);

            HashSet<string> MergedResponseIds = ResponseScoring.GetDistinctResponseIds(MergedQuestions);

            // Merge all Sessions.
            MergeSessions(Sessions, Output, MergedRespondents, MergedResponseIds);

            log.Debug(String.Concat(ResourceStrings.GetString(36932), Sessions.Count, ResourceStrings.GetString(37023)));
        }

        /// <summary>
        /// Appends a List of ORSessions without merging their questions.
        /// </summary>
        /// <param name="Sessions">A List of ORSessions.</param>
        /// <param name="Output">The ORSession output object to append the response data</param>
        public static void AppendSession(List<ORSession> Sessions, ORSession Output)
        {
            if (Output == null) throw new ArgumentNullException(ResourceStrings.GetString(36727));
            if (Sessions == null) throw new ArgumentNullException(ResourceStrings.GetString(36635));
            log.Debug(String.Concat(ResourceStrings.GetString(37110), Sessions.Count, ResourceStrings.GetString(36839)));

            // Work on copies of the sessions:
            Sessions = Sessions.ConvertAll(X => (ORSession)ArrayHelper.DeepClone(X));

            RespondentListType MergedRespondents = Output.RespondentList;

            // Append all Sessions.
            AppendSessions(Sessions, Output, MergedRespondents);

            log.Debug(String.Concat(ResourceStrings.GetString(37187), Sessions.Count, ResourceStrings.GetString(37023)));
        }

        private static void AppendSessions(List<ORSession> Sessions, ORSession Output, RespondentListType MergedRespondents)
        {
            foreach (ORSession Session in Sessions)
            {
                log.Debug(String.Concat(ResourceStrings.GetString(37282), Session.Questions == null ? 0 : Session.Questions.Length, ResourceStrings.GetString(37409)));

                RespondentListType Respondents = Session.RespondentList;

                // Respondents whose ID already exists in the output are dropped rather than
                // renumbered. Their responses keep pointing to the existing respondent with that
                // ID.
                RemoveExistingRespondents(Respondents, Output);
                ClearMergingDetailsFromRespondentList(Respondents);
                log.Debug(String.Concat(ResourceStrings.GetString(37460), Respondents.Respondents.Count(), ResourceStrings.GetString(37547)));

                // Append the RespondentLists:
                RespondentListMerger.AppendRespondentLists(Respondents, MergedRespondents);
                log.Debug(ResourceStrings.GetString(37664));

                QuestionType[] Questions = Session.Questions;
                if (Questions == null)
                    continue;

                // Appended questions are never matched against output questions, and their IDs and
                // respondent IDs are not changed. SortQuestionsByTime renumbers the question IDs
                // at the end.
                AppendQuestions(Questions, Session, Output);
                log.Debug(ResourceStrings.GetString(37874));
            }
            // Only questions are reordered when appending. Responses keep their order and times.
            SortQuestionsByTime(Output);
        }

        private static void MergeSessions(List<ORSession> Sessions, ORSession Output, RespondentListType MergedRespondents, HashSet<string> MergedResponseIds)
        {
            foreach (ORSession Session in Sessions)
            {
                log.Debug(String.Concat(ResourceStrings.GetString(37989), Session.Questions == null ? 0 : Session.Questions.Length, ResourceStrings.GetString(37409)));
                RemoveDuplicateQuestions(Session);
                RespondentListType Respondents = Session.RespondentList;
                // The maximum is read again for every session, so each session's new respondents
                // are numbered after those merged from earlier sessions. A value of -1 means the
                // merged list has no respondents, and numbering then starts at 1.
                int MaxId = RespondentListHelper.GetMaxRespondentId(MergedRespondents);
                int NextId = MaxId != -1 ? MaxId + 1 : 1;
                // Device details are dropped before merging, so they never reach the merged
                // respondent list.
                ClearMergingDetailsFromRespondentList(Respondents);

                IDictionary<int, int> RespondentIdMapping;
                // RespondentIdMapping maps this session's respondent IDs to the merged IDs.
                // Non-anonymous responses are later looked up in it.
                RespondentListMerger.MergeRespondentLists(Respondents, MergedRespondents, NextId, out RespondentIdMapping);

                // Merge the Questions:
                QuestionType[] Questions = Session.Questions;
                if (Questions == null)
                    continue;

                // The mapping is kept per session. The same anonymous response ID in several
                // questions of one session gets the same new ID, while another session starts with
                // a fresh mapping.
                Dictionary<string, string> ResponseIdMapping = new Dictionary<string, string>();
                foreach (QuestionType Question in Questions)
                {
                    MergeQuestion(Question, Session, Output, RespondentIdMapping, ResponseIdMapping, MergedResponseIds);
                }
                log.Debug(ResourceStrings.GetString(38110));
            }
            // Questions are sorted before responses. Both sorts run once, after all sessions are
            // merged.
            SortQuestionsByTime(Output);
            SortResponsesByTime(Output);
        }

        /// <summary>
        /// Removes the device details from every respondent of the list.
        /// </summary>
        /// <param name="RespList"></param>
        private static void ClearMergingDetailsFromRespondentList(RespondentListType RespList)
        {
            log.Debug(ResourceStrings.GetString(38219));
            RespondentType[] Respondents = RespList.Respondents;
            foreach (RespondentType Respondent in Respondents)
            {
                Respondent.Devices = null;
            }
            log.Debug(ResourceStrings.GetString(38393));
        }

        /// <summary>
        /// Removes equivalent questions from a session, keeping the last one of each, and renumbers the rest.
        /// </summary>
        /// <param name="Session">The ORSession whose questions are cleaned up.</param>
        private static void RemoveDuplicateQuestions(ORSession Session)
        {
            QuestionType[] Questions = Session.Questions;
            if (Questions == null)
                return;

            log.Debug(String.Concat(ResourceStrings.GetString(38585), Questions.Length, ResourceStrings.GetString(38692)));

            List<QuestionType> SanitizedQuestions = new List<QuestionType>();
            // Walk backwards and insert at the front, so the last of each group of equivalent
            // questions is kept and the survivors stay in their original order. For example, with
            // A1, B, A2 where A1 and A2 are equivalent, the result is B, A2. Each question is
            // compared against all kept ones, so the cost grows with the square of the count.
            for (int i = Questions.Length - 1; i >= 0; i--)
            {
                QuestionType Question = Questions[i];
                bool IsContained = SanitizedQuestions.Any(X => ResponseScoring.AreQuestionsEquivalent(X, Question, false));

                if (!IsContained)
                {
                    SanitizedQuestions.Insert(0, Question);
                }
            }

            log.Debug(String.Concat(ResourceStrings.GetString(38773), SanitizedQuestions.Count));
            // Additionally, we need to update the IDs:
            for (int i = 0; i < SanitizedQuestions.Count; i++)
            {
                SanitizedQuestions[i].ID = i + 1;
            }
            Session.Questions = SanitizedQuestions.ToArray();
        }

        /// <summary>
        /// Merges a Question into the Output, either into an equivalent question or as a new one.
        /// </summary>
        /// <param name="Question">The question that we are merging from.</param>
        /// <param name="Session">The session that we are merging from.</param>
        /// <param name="Output">The Output that we are merging to.</param>
        private static void MergeQuestion
            (
            QuestionType Question,
            ORSession Session,
            ORSession Output,
            IDictionary<int, int> RespondentMapping,
            Dictionary<string, string> ResponseRenumbersMapping,
            HashSet<string> MergedResponseIds
            )
        {
            if (RespondentMapping == null) throw new ArgumentNullException(ResourceStrings.GetString(39035));
            if (Output == null) throw new ArgumentNullException(ResourceStrings.GetString(39090));
            if (Session == null) throw new ArgumentNullException(ResourceStrings.GetString(39117));
            if (MergedResponseIds == null) throw new ArgumentNullException(ResourceStrings.GetString(39142));

            QuestionType[] MergedQuestions = Output.Questions;
            QuestionType MatchingQuestion = null;
            if (MergedQuestions != null)
            {
                // The first equivalent question in the output receives the responses. The incoming
                // Question object is then discarded.
                MatchingQuestion = MergedQuestions.ToList().Find(X => ResponseScoring.AreQuestionsEquivalent(Question, X, false));
            }

            if (MatchingQuestion != null)
            {
                if (Question.Anonymous)
                {
                    MergeAnonymousResponses(Question, Output, MatchingQuestion, ResponseRenumbersMapping, MergedResponseIds);
                    return;
                }
                MergeRespondentResponses(Question, Output, MatchingQuestion, RespondentMapping, MergedResponseIds);
                return;
            }

            // This temporary ID places the question after the existing ones. SortQuestionsByTime
            // renumbers all questions after the merge.
            Question.ID = MergedQuestions == null ? 1 : MergedQuestions.Length + 1;
            if (!Question.Anonymous)
            {
                foreach (ResponseType Response in Question.Responses.Response)
                {
                    ReindexSingleResponse(Response, RespondentMapping);
                }
            }
            Output.Questions = ArrayHelper.Append(Question, Output.Questions);
        }

        private static void AppendQuestion(QuestionType Question, ORSession Session, ORSession Output)
        {
            if (Output == null) throw new ArgumentNullException(ResourceStrings.GetString(39090));
            if (Session == null) throw new ArgumentNullException(ResourceStrings.GetString(39117));
            Output.Questions = ArrayHelper.Append(Question, Output.Questions);
        }

        private static void MergeAnonymousResponses
            (
            QuestionType Question,
            ORSession Output,
            QuestionType MergedQuestion,
            Dictionary<string, string> ResponseRenumbersMapping,
            HashSet<string> MergedResponseIds
            )
        {
            ResponseType[] Responses = Question.Responses.Response;
            foreach (ResponseType Response in Responses)
            {
                // Handle the response:
                ResponseTypeHandler(Question, Response, Output, MergedQuestion, MergedResponseIds);

                // Update the Response ID if necessary:
                if (ResponseRenumbersMapping.ContainsKey(Response.ID))
                {
                    Response.ID = ResponseRenumbersMapping[Response.ID];
                }
                else
                {
                    // The generator already adds the new ID to the set. Adding it again here
                    // leaves the set unchanged.
                    HexColor NewID = GenerateNewResponseIdentifier(MergedResponseIds);
                    ResponseRenumbersMapping.Add(Response.ID, NewID.ToString());
                    MergedResponseIds.Add(NewID.ToString());
                    Response.ID = NewID.ToString();
                }

                // Ensure that the Response Count is correct!
                MergedQuestion.Responses.Response = ArrayHelper.Append(Response, MergedQuestion.Responses.Response);
                MergedQuestion.Responses.Quantity = MergedQuestion.Responses.Response.Length;
            }
        }

        private static void MergeRespondentResponses
            (
            QuestionType Question,
            ORSession Output,
            QuestionType MergedQuestion,
            IDictionary<int, int> RespondentMapping,
            HashSet<string> MergedResponseIds
            )
        {
            ResponseType[] Responses = Question.Responses.Response;
            foreach (ResponseType Response in Responses)
            {
                ResponseTypeHandler(Question, Response, Output, MergedQuestion, MergedResponseIds);
                ReindexSingleResponse(Response, RespondentMapping);

                MergedQuestion.Responses.Response = ArrayHelper.Append(Response, MergedQuestion.Responses.Response);
                MergedQuestion.Responses.Quantity = MergedQuestion.Responses.Response.Length;
            }
        }

        private static void ReindexSingleResponse(ResponseType Response, IDictionary<int, int> RespondentMapping)
        {
            // This throws KeyNotFoundException if the response's respondent is not a key in the
            // mapping.
            int NewID = RespondentMapping[Response.RespondentID];
            Response.RespondentID = NewID;
        }

        private static void ResponseTypeHandler(QuestionType MergingQuestion, ResponseType Response, ORSession Output, QuestionType MergedQuestion, HashSet<string> ResponseIds)
        {
            // The duplicate check only applies to non-anonymous merged questions. Anonymous
            // responses are renumbered by MergeAnonymousResponses after this call instead.
            if (!MergedQuestion.Anonymous)
            {
                // check for duplicates.
                ResponseType DuppedResponse = ResponseScoring.FindResponseById(Response.ID, MergedQuestion);
                if (DuppedResponse != null)
                {
                    // The new ID is unused by the merged question at this moment. Each response is
                    // appended right after being handled, so the next call sees it and picks a
                    // different ID.
                    Response.ID = GenerateNewIdentifier(MergedQuestion).ToString();
                }
            }

            // Shift the response times so that they are relative to the merged question's poll start.
            long QuestionStartTime = MergingQuestion.Responses.PollStart;
            long ResponderTime = Response.Time;
            long Offset = ResponderTime - QuestionStartTime;
            long NewQuestionStartTime = MergedQuestion.Responses.PollStart;
            long NewResponderTime = NewQuestionStartTime + Offset;
            Response.Time = NewResponderTime;

            foreach (ResponsePartType ResponsePart in Response.Part)
            {
                // Update the Time for each part as well using the same process.
                long EntityTime = ResponsePart.Time - QuestionStartTime;
                ResponsePart.Time = NewQuestionStartTime + EntityTime;
            }
        }

        private static HexColor GenerateNewResponseIdentifier(HashSet<string> MergedResponsesIds)
        {
            int IntegerIdPotential = RESERVED_IDS;
            HexColor RandomizedIdPotential = new HexColor(IntegerIdPotential);
            // The search is linear, so the first unused value at or above RESERVED_IDS wins. The
            // cost grows with the number of IDs already taken.
            while (MergedResponsesIds.Contains(RandomizedIdPotential.ToString()))
            {
                IntegerIdPotential++;
                RandomizedIdPotential = new HexColor(IntegerIdPotential);
            }
            // The ID is reserved in the shared set, so later calls in the same merge never return
            // it again.
            MergedResponsesIds.Add(RandomizedIdPotential.ToString());
            return RandomizedIdPotential;
        }

        private static HexColor GenerateNewIdentifier(QuestionType Question)
        {
            int IntegerIdPotential = RESERVED_IDS;
            HexColor RandomizedIdPotential = new HexColor(IntegerIdPotential);
            // Unlike GenerateNewResponseIdentifier, nothing is reserved here. Two calls with no
            // change to the question in between return the same value.
            HashSet<string> ResponseIds = ResponseScoring.GetResponseIdSet(Question);
            while (ResponseIds.Contains(RandomizedIdPotential.ToString()))
            {
                IntegerIdPotential++;
                RandomizedIdPotential = new HexColor(IntegerIdPotential);
            }
            return RandomizedIdPotential;
        }

        /// <summary>
        /// Orders the Questions of the Output by time and renumbers them.
        /// </summary>
        /// <param name="Output">The ORSession that has a QuestionType[] which we will want to order by time.</param>
        private static void SortQuestionsByTime(ORSession Output)
        {
            List<QuestionType> Questions = Output.Questions.ToList();
            // List.Sort is not stable, so questions with equal DateTime values may change their
            // relative order. IDs are then reassigned from 1 in the sorted order.
            Questions.Sort((X, Y) => DateTime.Compare(X.DateTime, Y.DateTime));
            for (int i = 0; i < Questions.Count; i++)
            {
                Questions[i].ID = i + 1;
            }
            Output.Questions = Questions.ToArray();
        }

        /// <summary>
        /// Orders the Responses of every Question by time and gives each response part the time of its response.
        /// </summary>
        /// <param name="Output">The ORSession whose responses are ordered.</param>
        private static void SortResponsesByTime(ORSession Output)
        {
            foreach (QuestionType Question in Output.Questions)
            {
                // OrderBy is deferred and stable. The ordering runs once for the loop and again
                // for ToArray, and equal times keep their previous order.
                IOrderedEnumerable<ResponseType> OrderedResponses = Question.Responses.Response.ToList().OrderBy(X => X.Time);
                foreach (ResponseType Response in OrderedResponses)
                {
                    // Every part is set to its response's time, which replaces the per-part
                    // offsets set in ResponseTypeHandler.
                    Response.Part.ToList().ForEach(Part => Part.Time = Response.Time);
                }
                Question.Responses.Response = OrderedResponses.ToArray();
            }
        }

        /// <summary>
        /// Removes the respondents that are already present in the Output.
        /// </summary>
        private static void RemoveExistingRespondents(RespondentListType RespList, ORSession Output)
        {
            log.Debug(String.Concat(ResourceStrings.GetString(39207), RespList.Respondents.ToList().Count));
            List<RespondentType> NewRespondents = new List<RespondentType>();
            foreach (RespondentType Respondent in RespList.Respondents)
            {
                bool Exists = RespondentListHelper.FindRespondentById(Respondent.ID, Output.RespondentList) != null;
                if (!Exists)
                {
                    NewRespondents.Add(Respondent);
                }
            }
            RespList.Respondents = NewRespondents.ToArray();
            log.Debug(String.Concat(ResourceStrings.GetString(39597), RespList.Respondents.ToList().Count));
        }

        /// <summary>
        /// Removes the equivalent questions of each session before a merge by question, keeping
        /// the last one of each, and returns how many were removed (003 calls it through
        /// SessionCleanup).
        /// </summary>
        public static int PrepareQuestions(List<ORSession> Sessions)
        {
            if (Sessions == null) throw new ArgumentNullException(ResourceStrings.GetString(36635));
            int Removed = 0;
            foreach (ORSession Session in Sessions)
            {
                int Before = Session.Questions == null ? 0 : Session.Questions.Length;
                RemoveDuplicateQuestions(Session);
                Removed += Before - (Session.Questions == null ? 0 : Session.Questions.Length);
            }
            return Removed;
        }

        /// <summary>
        /// Drops the answers to questions that are not anonymous whose respondent is not in the
        /// respondent list of their session (a merge by question maps each answer to its
        /// respondent), and returns how many were dropped.
        /// </summary>
        public static int PrepareResponses(List<ORSession> Sessions)
        {
            if (Sessions == null) throw new ArgumentNullException(ResourceStrings.GetString(36635));
            int Removed = 0;
            foreach (ORSession Session in Sessions.Where(X => X.Questions != null))
            {
                foreach (QuestionType Question in Session.Questions)
                {
                    if (Question.Anonymous || Question.Responses == null || Question.Responses.Response == null)
                        continue;
                    ResponseType[] Kept = Question.Responses.Response.Where(Response => Response.RespondentIDSpecified
                        && RespondentListHelper.FindRespondentById(Response.RespondentID, Session.RespondentList) != null).ToArray();
                    Removed += Question.Responses.Response.Length - Kept.Length;
                    Question.Responses.Response = Kept;
                    Question.Responses.Quantity = Kept.Length;
                }
            }
            return Removed;
        }

        private static void AppendQuestions(QuestionType[] Questions, ORSession Session, ORSession Output)
        {
            log.Debug(ResourceStrings.GetString(39981));
            foreach (QuestionType Question in Questions)
            {
                AppendQuestion(Question, Session, Output);
            }
            log.Debug(String.Concat(ResourceStrings.GetString(40141), Questions.ToList().Count, ResourceStrings.GetString(40244)));
        }
    }
}
