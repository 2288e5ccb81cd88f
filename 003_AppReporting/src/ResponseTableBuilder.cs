namespace App.Reporting
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Analysis;

    using FlexCel.Report;

    using SelnoNia.Application_Core;
    using SelnoNia.Application_Core.Constants;
    using SelnoNia.Application_Core.XML.Binding;

    /// <summary>
    /// Builds the rows of the "Evaluations" table: one row per respondent, then one row per slide,
    /// with a null-header row closing each group.
    /// </summary>
    internal class ResponseTableBuilder
    {
        #region Public Methods

        /// <summary>
        /// Appends rows to the supplied list and returns that same list, so rows the caller added
        /// before are kept ahead of the new ones. The list itself is not null-checked.
        /// </summary>
        public static List<PageBlock> FillResponseTables(
            FlexCelReport fr,
            Presentation sessionBuildResult,
            bool anonymous,
            List<PageBlock> bcXMLLiveEvalViews,
            List<QuestionAnalysis> bcXMLLiveEvalResponseViews)
        {
            if (fr == null)
            { throw new ArgumentNullException(nameof(fr), ExceptionMessages.ArgumentNullException); }

            if (sessionBuildResult == null)
            { throw new ArgumentNullException(nameof(sessionBuildResult)); }

            if (bcXMLLiveEvalResponseViews == null)
            { throw new ArgumentNullException(nameof(bcXMLLiveEvalResponseViews)); }

            ORSession session = sessionBuildResult.Session;
            RespondentDirectory responses = sessionBuildResult.Respondents;
            List<Respondent> metricOrders = responses.AllRespondents;
            RespondentListType commandmentList = session.RespondentList;
            List<HeaderBase> commandmentListHeader = HeaderManager.GetSortedHeaders(commandmentList.RespondentHeaders);
            int commandmentListHeaderCount = commandmentListHeader.Count;
            Presentation compiledModel = sessionBuildResult;
            List<QuestionResult> jMMetrics = ReportCalculator.LoadSlides(compiledModel, anonymous);
            // Both filters are deferred, so each re-scans the question list every time a row
            // enumerates it.
            IEnumerable<QuestionResult> jMSlideMetrics = jMMetrics.Where(jMMetric => jMMetric.IsAnonymous);
            IEnumerable<QuestionResult> jMQuestionMetrics = jMMetrics.Where(jMMetric => !jMMetric.IsAnonymous);
            // False marks respondent rows; it is set to true before the slide rows and passed into
            // every row, property and response built in each phase.
            bool metrics = false;
            foreach (Respondent metricOrder in metricOrders)
            {
                RespondentType respondentType = metricOrder.RespondentData;
                int id = respondentType.ID;
                List<string> columnHeaders = RespondentListHelper.GetDeviceValues(respondentType);
                // Respondent rows carry the respondent ID, which AddResponses later reads through
                // ID.Value.
                PageBlock bcXMLLiveEvalView = new PageBlock(id, columnHeaders, metrics, false);
                string[] propertyHeaders = RespondentListHelper.GetRespondentValues(respondentType, commandmentList);
                // Pads to the respondent list's header count so every respondent row has at least
                // as many property columns as there are headers.
                AddPropertyColumns(propertyHeaders, bcXMLLiveEvalView, metrics, commandmentListHeaderCount);
                AddResponses(bcXMLLiveEvalView, metrics, jMQuestionMetrics, metricOrder, compiledModel.Aggregator.IdentifiedTotals);
                bcXMLLiveEvalViews.Add(bcXMLLiveEvalView);
            }

            // Closes the respondent group; must run before the flag flips so the closing row is
            // tagged as a respondent row.
            ReportCalculator.AddNullColumnHeader(bcXMLLiveEvalViews, metrics);

            metrics = true;
            foreach (Respondent slide in responses.AnonymousRespondents)
            {
                List<string> columnHeaders = new List<string>();
                columnHeaders.Add(slide.Key.Hex);
                // Slide rows have no ID, and AddResponses only reads ID.Value when the flag is
                // false, so this null is never dereferenced.
                PageBlock bcXMLLiveEvalView = new PageBlock(null, columnHeaders, metrics, false);
                AddResponses(bcXMLLiveEvalView, metrics, jMSlideMetrics, slide, compiledModel.Aggregator.AnonymousTotals);

                bcXMLLiveEvalViews.Add(bcXMLLiveEvalView);
            }
            // Closes the slide group the same way, now tagged as a slide row.
            ReportCalculator.AddNullColumnHeader(bcXMLLiveEvalViews, metrics);

            fr.AddTable<PageBlock>("Evaluations", bcXMLLiveEvalViews);

            return bcXMLLiveEvalViews;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Adds a response for each of the given questions to a row, taking the scores of the given entry,
        /// and sets the row's session total and maximum points.
        /// </summary>
        /// <param name="bcXMLLiveEvalView">The row to add responses to.</param>
        /// <param name="metrics">Whether the row is a slide row.</param>
        /// <param name="jMMetrics">The questions to add responses for.</param>
        /// <param name="respondent">The entry holding the scores.</param>
        /// <param name="sessionOptions">The options holding the session's maximum points.</param>
        private static void AddResponses(
            PageBlock bcXMLLiveEvalView,
            bool metrics,
            IEnumerable<QuestionResult> jMMetrics,
            Respondent respondent,
            Interval sessionOptions)
        {
            if (jMMetrics == null)
            { throw new ArgumentNullException(nameof(jMMetrics), ExceptionMessages.ArgumentNullException); }

            if (bcXMLLiveEvalView == null)
            { throw new ArgumentNullException(nameof(bcXMLLiveEvalView), ExceptionMessages.ArgumentNullException); }

            // Declared outside the loop and reset at the top of each pass, so no value carries
            // over from the previous question.
            string responseString, responseValue;
            double responseScoreValue, responseTime;
            foreach (QuestionResult jMMetric in jMMetrics)
            {
                Interval options = jMMetric.Score;
                double number = options.Min;
                double possibleResponse = options.Max;
                #region Number of Correct/Points/Outcomes Values
                responseString = string.Empty;
                responseValue = string.Empty;
                responseScoreValue = 0;
                responseTime = 0;
                #endregion
                QuestionType metric = jMMetric.Question;
                // A null score means the entry has no answer for this question; the row still gets
                // a response with empty text and zero score.
                QuestionAnswer respondentResponseCompileResult = respondent.GetAnswer(metric.ID);
                if (respondentResponseCompileResult != null)
                {
                    // In milliseconds; BaseScore is the seconds since the poll started.
                    responseTime = respondentResponseCompileResult.BaseScore * 1000;
                    responseScoreValue = respondentResponseCompileResult.FinalScore;
                }

                // Each question must be free text or choice; any other kind aborts the whole table
                // with an ArgumentException.
                if (ResponseScoring.IsFreeTextQuestion(metric))
                {
                    bool response2 = false;
                    bool attended = true;

                    if (respondentResponseCompileResult != null)
                    {
                        IEnumerable<string> texts = respondentResponseCompileResult.SelectedTexts;
                        responseString = ReportCalculator.FormatValues(texts.ToList(), metric);
                    }

                    // Slide rows are labelled as anonymous rather than with a response type.
                    if (metrics == true)
                        bcXMLLiveEvalView.Responses.Add(new SurveyResponse(responseString, null, null, responseString, response2, attended, responseScoreValue, number, possibleResponse, responseTime, metrics, UiStrings.Anonymous));
                    else
                    {
                        int responseViewId = bcXMLLiveEvalView.ID.Value;
                        // "N/A" stays when there is no score; for free text a present score always
                        // supplies its response type.
                        string responseType1 = "N/A";
                        if (respondentResponseCompileResult != null)
                            responseType1 = respondentResponseCompileResult.Response.ID;

                        bcXMLLiveEvalView.Responses.Add(new SurveyResponse(responseString, null, null, responseString, response2, attended, responseScoreValue, number, possibleResponse, responseTime, metrics, responseType1));
                    }
                    continue;
                }
                else if (ResponseScoring.IsSupportedQuestion(metric))
                {
                    bool attended = false;
                    bool noAnswer = false;
                    if (respondentResponseCompileResult != null)
                    {
                        noAnswer = respondentResponseCompileResult.HasNoResponse;
                        List<int> respondentResponsesId = respondentResponseCompileResult.SelectedIndexes;
                        responseString = ReportCalculator.FormatTexts(respondentResponsesId, metric);
                        responseValue = ReportCalculator.FormatValues(respondentResponsesId, metric);
                    }

                    // Attendance is set only from a real answer and never reset to false, so one
                    // answered attendance question marks the row as attended for all later ones.
                    if (metric.SlideType == ORSlideType.OR_ATTENDANCE_SLIDE.ToString())
                    {
                        if (respondentResponseCompileResult != null && !noAnswer)
                            bcXMLLiveEvalView.Attended = true;

                        // Adds one entry per attendance question, each recording the row's
                        // attended state at that point.
                        bcXMLLiveEvalView.AttendanceResponses.Add(new SessionOptions(bcXMLLiveEvalView.Attended, metrics));
                    }

                    if (metrics == true)
                        bcXMLLiveEvalView.Responses.Add(new SurveyResponse(responseString, responseValue, responseValue, null, noAnswer, attended, responseScoreValue, number, possibleResponse, responseTime, metrics, UiStrings.Anonymous));
                    else
                    {
                        int responseViewId = bcXMLLiveEvalView.ID.Value;
                        string responseType2 = "N/A";

                        // A score flagged NoAnswer keeps "N/A" even though it exists.
                        if (respondentResponseCompileResult != null && !respondentResponseCompileResult.HasNoResponse)
                        {
                            responseType2 = respondentResponseCompileResult.Response.ID;
                        }

                        bcXMLLiveEvalView.Responses.Add(
                            new SurveyResponse(
                                responseString,
                                responseValue,
                                responseValue,
                                null,
                                noAnswer,
                                attended,
                                responseScoreValue,
                                number,
                                possibleResponse,
                                responseTime,
                                metrics,
                                responseType2));
                    }
                    continue;
                }
                else
                {
                    throw new ArgumentException(ExceptionMessages.InvalidSlideType + metric.SlideType);
                }
            }

            // Totals come from the entry and the supplied options, not from summing the responses
            // added above.
            bcXMLLiveEvalView.ResponseScoreSessionTotal = respondent.TotalScore;
            bcXMLLiveEvalView.SessionMaxPoints = sessionOptions.Max;
        }

        /// <summary>
        /// Adds one column per value, writing "N/A" for nulls, then pads with empty columns when
        /// there are fewer columns than headers.
        /// </summary>
        public static void AddPropertyColumns(string[] propertyHeaderValues,
                                                    PageBlock bcXMLLiveEvalView,
                                                    bool metrics,
                                                    int commandmentListHeaderCount)
        {
            if (propertyHeaderValues == null)
            { throw new ArgumentNullException(nameof(propertyHeaderValues), ExceptionMessages.ArgumentNullException); }

            if (bcXMLLiveEvalView == null)
            { throw new ArgumentNullException(nameof(bcXMLLiveEvalView), ExceptionMessages.ArgumentNullException); }

            foreach (var value in propertyHeaderValues)
            {
                if (null == value)
                {
                    bcXMLLiveEvalView.Properties.Add(new ColumnOption("N/A", metrics));
                }
                else
                {
                    bcXMLLiveEvalView.Properties.Add(new ColumnOption(value, metrics));
                }
            }

            // The shortfall is taken once, before the loop adds to Properties: 3 headers and 1 value
            // give 2 empty columns and 3 in all.
            int shortfall = commandmentListHeaderCount - bcXMLLiveEvalView.Properties.Count();
            if (shortfall > 0)
                for (int i = 1; i <= shortfall; i++)
                {
                    bcXMLLiveEvalView.Properties.Add(new ColumnOption(string.Empty, metrics));
                }
        }

        #endregion
    }
}
