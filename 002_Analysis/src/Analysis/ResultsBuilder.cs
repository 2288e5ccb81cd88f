using System;
using System.Collections.Generic;
using System.Linq;
using SelnoNia.Application_Core.XML.Binding;

namespace Analysis
{
    /// <summary>
    /// Static helpful routines.
    /// </summary>
    public class ResultsBuilder
    {
        #region Methods
        #region Static methods

        /// <summary>
        /// Initializes an empty results set.
        /// </summary>
        /// <param name="results">The results to be initialized.</param>
        public static void InitializeResults(ResultsType results)
        {
            if (results == null) { throw new ArgumentNullException("results"); }

            // New result sets are always stamped with the latest results schema version.
            results.ResultsVersion = SessionSchemaCache.ResultsSchemaLatest.Version;
            results.Results = new ResultType[0];
        }

        /// <summary>
        /// Computes results for a single question.
        /// </summary>
        /// <param name="question">The question to compute results for.</param>
        /// <param name="presentation">The presentation that holds the session.</param>
        /// <returns>The computed results object.</returns>
        public static ResultsType BuildResults(QuestionResult question, Presentation presentation)
        {
            if (question == null) { throw new ArgumentNullException("question"); }

            QuestionType questionRef = question.Question;
            if (!ResponseScoring.IsFreeTextQuestion(questionRef))
            {
                // Only questions that pass IsFreeTextQuestion are tallied, since grouping relies
                // on each response's single string value.
                throw new ArgumentException(Strings.CannotComputeResultsForNonSQ + questionRef.ID + "."); ;
            }

            String resTitle = questionRef.Text;

            List<QuestionAnswer> responses = question.Responses;

            // The Response objects are taken in the same order as the answers, which the tally
            // then groups.
            IList<ResponseType> flatResponses = responses.ConvertAll(delegate(QuestionAnswer answer) { return answer.Response; });
            // Both raw counts come from the same list, so the responder and response counts are
            // always equal here.
            int noOfResponders = responses.Count();
            int noOfResponses = responses.Count();

            // presentation is not null-checked, and its session supplies both the voting weights
            // and the participant totals.
            ORSession session = presentation.Session;
            ResultType[] results = ResultsBuilder.TallyResponses(
                questionRef.Anonymous,
                flatResponses,
                session.RespondentList,
                out var tempWeightedNoOfResponders);
            // The single weighted total is passed as both the weighted response count and the
            // weighted responder count.
            int weightedNoOfResponders = tempWeightedNoOfResponders;

            return ResultsBuilder.CreateResultsSummary(resTitle, noOfResponders, noOfResponses, session, results, weightedNoOfResponders, weightedNoOfResponders);
        }

        /// <summary>
        /// Computes results for a question given an anonymous indicator and a list of responses.
        /// </summary>
        /// <param name="isAnonymous">
        /// An indicator that's true if results should be computed for an anonymous question, 
        /// or false if results should be computed for a non-anonymous question.
        /// </param>
        /// <param name="responses">The responses to process.</param>
        /// <param name="respondentList">The respondents used to look up voting weights.</param>
        /// <param name="totalWeight">The summed voting weight of all responses.</param>
        /// <returns>
        /// A results array representing the computed results, ordered by the response text.
        /// </returns>
        /// <remarks>
        /// If this is a non-anonymous question, this method looks up each responder
        /// and multiples the relevant response value by the voting weight.
        /// </remarks>
        public static ResultType[] TallyResponses(bool isAnonymous, IList<ResponseType> responses, RespondentListType respondentList, out int totalWeight)
        {
            if (responses == null) { throw new ArgumentNullException("responses"); }
            if (respondentList == null) { throw new ArgumentNullException("respondentList"); }

            // This method groups responses by response, sums the responses, and also computes the
            // weighted count of responses.

            // The strategy is to iterate over all responses, and compute a SortedList of responses
            // in which the index is the string value of the response and the value is a ResultType
            // object. If there is more than one response of the same kind, the same ResultType object
            // will be updated. The net effect is a grouping of responses without using LINQ.

            var results = new SortedList<string, ResultType>();
            totalWeight = 0;

            // iterate over all responses. For each:
            // Look up the response part string. If there's already a ResultType object for the
            // response, use it; otherwise create a new one.
            // Next, update the counter for the number of responses.
            // Finally, look up the responder's voting weight if necessary (the question is
            // non-anonymous). If the question is anonymous, the voting weight influence is just 1.
            // Add the voting weight influence to the local total, and also to the ResultType object
            // that we're updating.
            foreach (ResponseType response in responses)
            {
                // Each response must carry exactly one part; Single() throws
                // InvalidOperationException on zero parts or on more than one.
                ResponsePartType responsePart = response.Part.Single();

                String responseValueAsString = responsePart.StringVal;
                // Responses are grouped case-insensitively by uppercasing, so "yes" and "Yes"
                // share one entry, and the entry's ID and Text keep the uppercased form. A null
                // StringVal throws NullReferenceException here.
                String responseValue = responseValueAsString.ToUpper();

                // Look up the response by its value to see if we have a results entry already.
                ResultType resultsEntry;
                if (!results.TryGetValue(responseValue, out resultsEntry))
                {
                    // Need a new entry for this response.
                    resultsEntry = new ResultType()
                    {
                        ID = responseValue,
                        Text = responseValue,
                    };

                    results.Add(responseValue, resultsEntry);
                }
                int influence = 1;
                // Anonymous questions never look up respondents, so every response weighs 1 and
                // totalWeight equals the response count.
                if (!isAnonymous)
                {
                    // The returned respondent is dereferenced without a check, so a non-anonymous
                    // response must have a RespondentID present in respondentList.
                    RespondentType responder = RespondentListHelper.FindRespondentById(response.RespondentID, respondentList);
                    // A respondent with no weight specified counts as 1. Example: weights 3,
                    // unspecified and 2 add up to a totalWeight of 6.
                    if (responder.VotingWeightSpecified)
                    {
                        influence = responder.VotingWeight;
                    }
                }

                resultsEntry.Count += 1;
                resultsEntry.WeightedCount += influence;
                totalWeight = totalWeight + influence;
            }

            // SortedList keeps its keys in order, so the array comes back ordered by the
            // uppercased response text rather than by count.
            return results.Values.ToArray();
        }

        /// <summary>
        /// Computes the properties of a results object.
        /// </summary>
        /// <param name="title">The title of the question; generally the question text.</param>
        /// <param name="noOfResponders">The number of responders (ignoring voting weight).</param>
        /// <param name="noOfResponses">The number of responses (ignoring voting weight).</param>
        /// <param name="session">The session.</param>
        /// <param name="results">The results that are about to be attached to the object.</param>
        /// <param name="weightedNoOfResponses">The number of responses weighted by voting weight.</param>
        /// <param name="weightedNoOfResponders">The weighted number of responders.</param>
        /// <returns>
        /// A ResultsType object that contains the result stats and the given results.
        /// </returns>
        public static ResultsType CreateResultsSummary(String title, int noOfResponders, int noOfResponses, ORSession session, ResultType[] results, int weightedNoOfResponses, int weightedNoOfResponders)
        {
            if (String.IsNullOrEmpty(title)) { throw new ArgumentException("The title cannot be null or empty."); }
            if (noOfResponders < 0) { throw new ArgumentException("There must be at least zero raw responses; the number of raw responses was " + noOfResponders + "."); }
            if (noOfResponses < 0) { throw new ArgumentException("There must be at least zero raw responses; the number of raw responses was " + noOfResponses + "."); }
            if (session == null) { throw new ArgumentNullException("session"); }
            if (results == null) { throw new ArgumentNullException("results"); }
            if (weightedNoOfResponses < 0) { throw new ArgumentException("There must be at least zero raw responses; the number of raw responses was " + weightedNoOfResponses + "."); }
            if (weightedNoOfResponders < 0) { throw new ArgumentException("There must be at least zero raw responses; the number of raw responses was " + weightedNoOfResponders + "."); }

            ResultsType resultsObject = new ResultsType();
            // The initializer sets the results version and an empty array before the fields below
            // overwrite Results.
            ResultsBuilder.InitializeResults(resultsObject);
            RespondentListType respondentList = session.RespondentList;

            resultsObject.Title = title;
            // Participant figures cover the whole respondent list, including people who did not
            // answer, so NoOfParticipants can be larger than NoOfResponders.
            int noOfParticipants = RespondentListHelper.GetRespondentCount(respondentList);
            int weightedNoOfParticipants = RespondentListHelper.GetTotalVotingWeight(respondentList);
            resultsObject.NoOfParticipants = noOfParticipants;
            resultsObject.WeightedNoOfParticipants = weightedNoOfParticipants;
            resultsObject.NoOfResponders = noOfResponders;
            resultsObject.NoOfResponses = noOfResponses;
            resultsObject.Results = results;
            resultsObject.WeightedNoOfResponses = weightedNoOfResponses;
            resultsObject.WeightedNoOfResponders = weightedNoOfResponders;

            return resultsObject;
        }

        /// <summary>
        /// Summarizes and trims a Results array.
        /// </summary>
        /// <param name="results">The results to summarize and trim.</param>
        /// <param name="maxResponses">The maximum number of responses before summarizing.</param>
        /// <param name="useWeighted">
        /// If false, exclude voting weights from the sort operation. Responses with equal counts will
        /// be sorted alphabetically. If true, sort responses by their voting weights, placing the largest
        /// ones first. Order ties alphabetically.
        /// </param>
        /// <param name="isOthersLast">
        /// If true, the responses beyond the limit are merged into an Others category written at the end.
        /// </param>
        /// <returns>The trimmed, summarized results.</returns>
        /// <remarks>
        /// This method sorts the results unconditionally before returning.
        /// </remarks>
        public static ResultsType SelectTopResults(ResultsType results, int maxResponses, bool useWeighted, bool isOthersLast)
        {
            if (results == null) { throw new ArgumentNullException("results"); }
            // An empty result set is rejected, so callers must check for zero answers before
            // trimming.
            if (results.Results == null || results.Results.Length == 0) { throw new ArgumentException("The results contain no results."); }
            if (maxResponses < 1) { throw new ArgumentException("The maximum number of responses to return is specified as " + maxResponses + "; it cannot be less than 1."); }
            // With maxResponses of 1 and merging on, no real answer could be kept ahead of Others,
            // so this combination is rejected.
            if (maxResponses == 1 && isOthersLast) { throw new ArgumentException("Cannot merge unless there are at least 2 responses."); }

            // Clone the results, and put the array into a list so we can sort it.
            ResultsType newResults = (ResultsType)ArrayHelper.Clone(results);
            List<ResultType> tempResults = newResults.Results.ToList();

            // Sort the options...
            IComparer<ResultType> comparer = null;
            if (useWeighted)
            {
                comparer = new WeightedCountComparer();
            }
            else
            {
                comparer = new CountComparer();
            }
            // List.Sort is not a stable sort, but the text tie-break gives a fixed order whenever
            // the texts differ, which holds for grouped entries.
            tempResults.Sort(comparer);

            int take;
            if (isOthersLast)
            {
                // One slot is held back for the Others entry, so at most maxResponses - 1 real
                // answers are kept. Example: 5 answers with maxResponses 3 keeps 2 and merges the
                // other 3 into Others, giving 3 rows. When the count equals maxResponses, every
                // answer is kept and no Others entry is added.
                take = tempResults.Count > maxResponses ? maxResponses - 1 : tempResults.Count;
            }
            else
            {
                // Without merging, the surplus answers are dropped and their counts are lost from
                // the returned entries, though the summary totals on the clone are unchanged.
                take = tempResults.Count > maxResponses ? maxResponses : tempResults.Count;
            }

            List<ResultType> finalList = tempResults.Take(take).ToList();

            // There is no Others entry, and this should be tacked onto the end.
            if (isOthersLast)
            {
                int numberOfIgnored = tempResults.Count - finalList.Count;
                if (numberOfIgnored > 0)
                {
                    // The Others entry uses the resource string as both its ID and its Text. An
                    // answer whose uppercased text matches that string would produce a second row
                    // with the same label.
                    ResultType others = new ResultType()
                    {
                        ID = ResourceStrings.Others,
                        Text = ResourceStrings.Others,
                    };
                    // Skip and Take take exactly the sorted tail that was not kept, so Others sums
                    // every discarded answer and nothing is counted twice.
                    List<ResultType> newOnes = tempResults.Skip(finalList.Count).Take(numberOfIgnored).ToList();
                    // Raw and weighted counts are summed separately, so the Others row has the
                    // same two fields as a real answer.
                    others.Count = newOnes.Sum(item => item.Count);
                    others.WeightedCount = newOnes.Sum(item => item.WeightedCount);
                    finalList.Add(others);
                }
            }

            // This is the NEW results.
            newResults.Results = finalList.ToArray();

            return newResults;
        }

        #endregion
        #endregion

        #region Nested Types
        #region IResultTypeComparer

        /// <summary>
        /// A comparer for ResultType. Uses the weighted count to order.
        /// </summary>
        private class WeightedCountComparer : IComparer<ResultType>
        {
            #region IComparer<ResultType> Members

            /// <summary>
            /// Compares two ResultType entries and returns a value indicating how to order them.
            /// </summary>
            /// <param name="x">The first ResultType.</param>
            /// <param name="y">The second ResultType.</param>
            /// <returns>
            /// Less than zero if x precedes y. Greater than zero if y precedes x.
            /// Equal to zero if it doesn't matter to the caller.
            /// </returns>
            /// <remarks>
            /// If the weighted count of X is greater than the weighted count of Y, X precedes Y.
            /// If the weighted count of X is equal to the weighted count of Y, the actual text of X
            /// is compared to the text of Y.
            /// Otherwise Y precedes X.
            /// </remarks>
            public int Compare(ResultType x, ResultType y)
            {
                // Higher counts come first, and ties fall back to String.Compare on Text, which is
                // culture-sensitive. This keeps the order stable across runs for equal counts.
                if (x.WeightedCount > y.WeightedCount)
                {
                    return -1;
                }
                if (x.WeightedCount == y.WeightedCount)
                {
                    // Among entries with equal weight, the one with the lower text sorts first.
                    return String.Compare(x.Text, y.Text);
                }

                return 1;
            }

            #endregion
        }

        /// <summary>
        /// A comparer for ResultType. Uses the unweighted count to order.
        /// </summary>
        private class CountComparer : IComparer<ResultType>
        {
            #region IComparer<ResultType> Members

            /// <summary>
            /// Compares two ResultType entries and returns a value indicating how to order them.
            /// </summary>
            /// <param name="x">The first ResultType.</param>
            /// <param name="y">The second ResultType.</param>
            /// <returns>
            /// Less than zero if x precedes y. Greater than zero if y precedes x.
            /// Equal to zero if it doesn't matter to the caller.
            /// </returns>
            /// <remarks>
            /// If the count of X is greater than the count of Y, X precedes Y.
            /// If the count of X is equal to the count of Y, the actual text of X is compared to the
            /// text of Y.
            /// Otherwise Y precedes X.
            /// </remarks>
            public int Compare(ResultType x, ResultType y)
            {
                // Same ordering rule as the weighted comparer, but it uses raw counts, so weights
                // have no effect on the order.
                if (x.Count > y.Count)
                {
                    return -1;
                }
                if (x.Count == y.Count)
                {
                    return String.Compare(x.Text, y.Text);
                }

                return 1;
            }

            #endregion
        }

        /// <summary>
        /// A comparer for ResultType. Uses the text only to order.
        /// </summary>
        private class TextComparer : IComparer<ResultType>
        {
            #region IComparer<ResultType> Members

            /// <summary>
            /// Compares two ResultType entries and returns a value indicating how to order them.
            /// </summary>
            /// <param name="x">The first ResultType.</param>
            /// <param name="y">The second ResultType.</param>
            /// <returns>
            /// Less than zero if x precedes y. Greater than zero if y precedes x.
            /// Equal to zero if it doesn't matter to the caller.
            /// </returns>
            /// <remarks>
            /// Simple equivalent to string.Compare(x.Text, y.Text)
            /// </remarks>
            public int Compare(ResultType x, ResultType y)
            {
                // Orders entries by text alone, using the same culture-sensitive comparison as the
                // tie-breaks above.
                return String.Compare(x.Text, y.Text);
            }

            #endregion
        }
        #endregion
        #endregion


    }
}
