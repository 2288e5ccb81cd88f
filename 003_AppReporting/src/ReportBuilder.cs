/*
 * Builds the per-question summaries behind a FlexCel report table from a finished session.
 * PopulateReport first sorts the non-anonymous participants by session total and takes the bottom
 * and top quarters as two tiers that every question shares. Each loaded question then becomes a
 * QuestionSummary. For multiple-choice questions, the answer rows also record which tier members
 * chose a credited answer, and those counts give the discrimination and difficulty indexes.
 * Free-text questions get a ranked answer list, with both indexes set to 0. Non-anonymous
 * questions are then paired by position with each known participant's responses, and the filled
 * caller list is registered as the "otResponses" table last.
 */
using Analysis;
using FlexCel.Report;
using SelnoNia.Application_Core;
using SelnoNia.Application_Core.XML.Binding;
using System;
using System.Collections.Generic;
using System.Linq;

namespace App.Reporting
{
  /// <summary>
  ///     A Quick and dirty class for building session results.
  /// </summary>
  internal class ReportBuilder
  {
    /// <summary>
    /// Appends one summary per loaded question to the caller's pointsAndResponsesAndResults, so any
    /// entries already in it stay ahead of them in the table. Every list argument must be non-null
    /// or an ArgumentNullException is thrown before any work is done.
    /// </summary>
    public static void PopulateReport(FlexCelReport resultReportModel, Analysis.Presentation sessionResults,
      bool includeCandidateAndGroups, List<PageBlock> participantResponses,
      List<QuestionSummary> pointsAndResponsesAndResults,
      List<QuestionAnalysis> sessionResultsQuestions)
    {
      if (resultReportModel == null)
      {
        throw new ArgumentNullException("resultReportModel", "Should not be null");
      }
      if (sessionResults == null)
      {
        throw new ArgumentNullException("sessionResults");
      }
      if (participantResponses == null)
      {
        throw new ArgumentNullException("participantResponses", "Should not be null");
      }
      if (pointsAndResponsesAndResults == null)
      {
        throw new ArgumentNullException("pointsAndResponsesAndResults");
      }
      if (sessionResultsQuestions == null)
      {
        throw new ArgumentNullException("sessionResultsQuestions");
      }
      //we need to split the participants into two groups before calculating the discrimination indexes.
      ParticipantGroup lowerGroup = new ParticipantGroup();
      ParticipantGroup upperGroup = new ParticipantGroup();
      // The tiers are computed once, before the question loop, so every question's indexes are
      // measured against the same lower and upper participants.
      SplitParticipants(participantResponses, lowerGroup, upperGroup);
      Analysis.Presentation questionSet = sessionResults;
      List<QuestionResult> questions = ReportCalculator.LoadSlides(questionSet, includeCandidateAndGroups);
      //build score responses collection.
      List<QuestionResult> questionsWithRespondents = new List<QuestionResult>();
      List<QuestionSummary> includedQuestionsPointsAndResponses = new List<QuestionSummary>();
      foreach (QuestionResult column in questions)
      {
        QuestionSummary columnData = BuildResponsesForColumnData(column, sessionResults, lowerGroup, upperGroup,
          sessionResultsQuestions);
        // Every question goes into the report table, anonymous ones included. Only non-anonymous
        // ones are also kept in the two parallel lists below, which stay index-aligned because
        // both are added in the same step.
        pointsAndResponsesAndResults.Add(columnData);
        if (column.IsAnonymous) continue;
        questionsWithRespondents.Add(column);
        includedQuestionsPointsAndResponses.Add(columnData);
      }
      List<PageBlock> anonymousExcluded =
        participantResponses.Where(c => !c.Anonymous).ToList();
      // The loop index is the question's position among non-anonymous questions only. Each
      // participant's Responses list must therefore follow that same order; if a participant has
      // too few entries, AddKnownParticipantResponses throws.
      for (int i = 0; i < questionsWithRespondents.Count; i++)
      {
        QuestionResult result = questionsWithRespondents[i];
        QuestionSummary points = includedQuestionsPointsAndResponses[i];
        AddKnownParticipantResponses(result, points, i, anonymousExcluded);
      }
      // Registered only after every summary has been filled, because the table is bound to this
      // list as a whole.
      resultReportModel.AddTable("otResponses", pointsAndResponsesAndResults);
    }

    /// <summary>
    /// Turns one question into a summary: its header data, every participant response, the answer
    /// rows, and the two indexes. Free-text questions get both indexes set to 0. Multiple-choice
    /// questions pass this question's own fresh trackers to CalculateScores, which fills them from
    /// the shared tiers. A question that is neither kind throws before any summary is created.
    /// </summary>
    private static QuestionSummary BuildResponsesForColumnData(
      QuestionResult column, Analysis.Presentation sessionResults,
      ParticipantGroup lowerGroup, ParticipantGroup upperGroup,
      List<QuestionAnalysis> sessionResultsQuestions)
    {
      ORSession session = sessionResults.Session;
      QuestionType result = column.Question;
      ParticipantTracker lowerTierParticipants = new ParticipantTracker();
      ParticipantTracker upperTierParticipants = new ParticipantTracker();
      QuestionTypeEnum questionType;
      if (ResponseScoring.IsSupportedQuestion(result))
      {
        questionType = QuestionTypeEnum.MultipleChoice;
      }
      else if (ResponseScoring.IsFreeTextQuestion(result))
      {
        questionType = QuestionTypeEnum.FreeText;
      }
      else
      {
        throw new Exception("" + result.SlideType);
      }
      // "HH" is the 24-hour clock, so 01:00 and 13:00 format apart.
      string questionDateTime = result.DateTime.ToString("yyyy-MM-dd HH:mm:ss");
      // Attendance slides are flagged as such in the summary.
      bool attendance = result.SlideType == ORSlideType.OR_ATTENDANCE_SLIDE.ToString();
      Interval score = column.Score;
      double questionMinScore = score.Min;
      double questionMaxScore = score.Max;
      int responsesQuantity = result.Responses.Quantity;
      QuestionSummary output = new QuestionSummary(
        result.Text,
        questionDateTime,
        questionMinScore,
        questionMaxScore,
        responsesQuantity,
          result.Anonymous,
        attendance,
        questionType);

      // The participant responses are added before the answer rows and indexes, and they do not
      // depend on them.
      AddParticipantResultsToColumnData(column, output);
      output.AchievedAvgScore = column.AverageScore;
      if (ResponseScoring.IsFreeTextQuestion(result))
      {
        CalculateResponsesForOpenQuestion(output, column,
          sessionResults, sessionResultsQuestions);
        output.DiscriminationIndex = 0.0;
        output.DifficultyIndex = 0.0;
      }
      else if (ResponseScoring.IsSupportedQuestion(result))
      {
        CalculateScores(column, lowerGroup, upperGroup, lowerTierParticipants, upperTierParticipants, output,
          sessionResultsQuestions, session);
        output.AnswerCount = result.Answers.Count();
        // These counts come from the trackers, which CalculateScores has just filled, so this must
        // stay after that call. The totals are the full tier sizes from SplitParticipants.
        double noOfLowerParticipants = lowerTierParticipants.ParticipantIds.Count();
        double totalNoOfLowerParticipants = lowerGroup.Participants.Count();
        double noOfUpperParticipants = upperTierParticipants.ParticipantIds.Count();
        double totalNoOfUpperParticipants = upperGroup.Participants.Count();
        // The argument order is lower count, lower total, upper total, upper count. Element 0 of
        // the result is read as the discrimination index and element 1 as the difficulty index.
        List<double> indexes = ReportCalculator.BuildIndexes(noOfLowerParticipants, totalNoOfLowerParticipants,
          totalNoOfUpperParticipants, noOfUpperParticipants);
        output.DiscriminationIndex = indexes[0];
        output.DifficultyIndex = indexes[1];
      }
      else
      {
        throw new Exception("Unsupported slide type: " + result.SlideType);
      }

      // The code of an anonymous question is blanked in its summary.
      if (result.Anonymous)
      {
        output.Code = "";
      }
      return output;
    }

    /// <summary>
    /// Builds the ranked answer rows for a free-text question. At most 10 top results are
    /// requested. If exactly 10 come back, the first 9 get ranks 1 to 9 and the tenth is held apart
    /// with rank 10, then appended last after the unknown-answer count. With 4 results, for
    /// example, they get ranks 1 to 4 and nothing is held apart.
    /// </summary>
    private static void CalculateResponsesForOpenQuestion(QuestionSummary out1,
      QuestionResult question,
      Analysis.Presentation sessionResults, List<QuestionAnalysis> sessionResultsQuestions)
    {
      int noOfTopResponses = 10;
      bool includeAllResponses = true;
      bool sortAscending = true;
      ResultsType poserResults = ResultsBuilder.BuildResults(question, sessionResults);
      ResultsType resultsType =
        ResultsBuilder.SelectTopResults(poserResults, noOfTopResponses, includeAllResponses, sortAscending);
      ResultType[] all = resultsType.Results;
      int len = all.Length;
      // Only the exact count 10 triggers holding the last result apart; fewer results are all
      // ranked in order.
      bool haveMoreThanTop = len == noOfTopResponses;
      int noOfTopToTake;
      if (haveMoreThanTop)
      {
        noOfTopToTake = len - 1;
      }
      else
      {
        noOfTopToTake = len;
      }
      int topAnswersLength = noOfTopToTake;

      // AnswerCount counts every distinct result built, not just the top rows listed.
      out1.AnswerCount = poserResults.Results.Length;

      List<AnswerSummary> answerList = new List<AnswerSummary>();
      int theRemainder = 0;
      int resultTypeIndex = 0;
      foreach (ResultType resultType in all)
      {
        if (resultTypeIndex >= topAnswersLength)
        {
          break;
        }
        // Ranks start at 1. After the loop this holds the last rank given, so the held-apart entry
        // below gets the next one, for example 9 + 1 = 10.
        theRemainder = resultTypeIndex + 1;
        AnswerSummary answer =
    ReadRankAnswerColumnFromResultsType(resultType, poserResults, theRemainder);
        answerList.Add(answer);
        resultTypeIndex++;
      }

      AnswerSummary otherAnswer = null;
      if (haveMoreThanTop)
      {
        int lastIndex = len - 1;
        ResultType r = all[lastIndex];
        theRemainder++;
        otherAnswer = ReadRankAnswerColumnFromResultsType(r, poserResults, theRemainder);
      }
      // The held-apart entry goes in as its own argument and is appended only afterwards, so it
      // stays in the last position.
      ReportCalculator.CountUnknownOpenAnswers(sessionResultsQuestions, question, answerList, otherAnswer);
      if (otherAnswer != null)
      {
        answerList.Add(otherAnswer);
      }
      out1.Answers.AddRange(answerList);
    }

    /// <summary>
    /// Makes one answer row whose share is weightedCount divided by the weighted response total;
    /// for example, 3 of 12 gives 0.25. The division is in double, so a total of 0 yields NaN or
    /// Infinity rather than throwing. The rank becomes the row's bullet text and its points are
    /// fixed at 0.
    /// </summary>
    private static AnswerSummary ReadRankAnswerColumnFromResultsType(ResultType resultType,
      ResultsType results, int rank)
    {
      int weightedCount = resultType.WeightedCount;
      double d = ((double) weightedCount / results.WeightedNoOfResponses);
      string text = resultType.Text;
      AnswerSummary answer = new AnswerSummary(text, weightedCount, d,
        rank.ToString(), 0.0);
      return answer;
    }

    /// <summary>
    /// Checks that both arguments are present, then lets AddTheseScoreResulstToColumn add one
    /// response row per participant who answered.
    /// </summary>
    private static void AddParticipantResultsToColumnData(QuestionResult q,
      QuestionSummary columnData)
    {
      if (q == null)
      {
        throw new ArgumentNullException("q", "Should not be null");
      }
      if (columnData == null)
      {
        throw new ArgumentNullException("columnData", "Should not be null");
      }
      AddTheseScoreResulstToColumn(q, columnData);
    }

    /// <summary>
    /// Adds one SurveyResponse per response actually given. Free-text rows carry the formatted text
    /// twice and no image names. Choice rows carry the formatted answer texts and the value string
    /// as both image fields. Anonymous questions label every row with UiStrings.Anonymous in place
    /// of the response ID.
    /// </summary>
    private static void AddTheseScoreResulstToColumn(QuestionResult q, QuestionSummary out1)
    {
      QuestionType result = q.Question;
      // The participants' own responses; default answers of those who gave none have no response.
      List<QuestionAnswer> scores = q.Responses.FindAll(answer => !answer.HasNoResponse);
      Interval type1 = q.Score;
      double questionMinScore = type1.Min;
      double questionMaxScore = type1.Max;

      bool isAnonymous = q.IsAnonymous;
      //add the participants
      foreach (QuestionAnswer participantScores in scores)
      {
        //read participant score properties.
        ResponseType response = participantScores.Response;
        double participantScore = participantScores.FinalScore;
        // The response time in milliseconds (BaseScore is the seconds since the poll started).
        double responseTime = participantScores.BaseScore * 1000;


        if (ResponseScoring.IsFreeTextQuestion(result))
        {
          bool isAbstention = false;
          bool isFreeText = true;
          IEnumerable<string> values = ResponseScoring.GetPartStringValues(response);
          string answerText = ReportCalculator.FormatValues(values.ToList(), result);
          if (isAnonymous)
          {
            out1.Responses.Add(new SurveyResponse(answerText, null, null, answerText, isAbstention, isFreeText,
              participantScore, questionMinScore, questionMaxScore, responseTime, isAnonymous, UiStrings.Anonymous));
          }
          else
          {
            out1.Responses.Add(new SurveyResponse(answerText, null, null, answerText, isAbstention, isFreeText,
              participantScore, questionMinScore, questionMaxScore, responseTime, isAnonymous, response.ID));
          }
        }
        else if (ResponseScoring.IsSupportedQuestion(result))
        {
          bool isFreeText = false;
          bool isAbstention = participantScores.HasNoResponse;
          bool isRanking = result.PrioRanking;
          List<int> answerIndexes = participantScores.SelectedIndexes;
          var answer = ReportCalculator.FormatTexts(answerIndexes, result);
          string imageAnswerFilename = ReportCalculator.FormatValues(answerIndexes, result);
          if (isAnonymous)
          {
            out1.Responses.Add(new SurveyResponse(answer, imageAnswerFilename, imageAnswerFilename, null, isAbstention,
              isFreeText, participantScore, questionMinScore, questionMaxScore, responseTime, isAnonymous,
              UiStrings.Anonymous));
          }
          else
          {
            // On ranking questions the identifying string is left empty even when the question is
            // not anonymous.
            string responseString = isRanking ? "" : response.ID;
            out1.Responses.Add(new SurveyResponse(answer, imageAnswerFilename, imageAnswerFilename, null, isAbstention,
              isFreeText, participantScore, questionMinScore, questionMaxScore, responseTime, isAnonymous, responseString));
          }
        }
        else
        {
          throw new Exception("Unsupported slide type: " + result.SlideType);
        }
      }
    }

    /// <summary>
    /// Copies, from each known participant, the response at questionIndex into the summary in
    /// participant order. It throws on an anonymous summary or participant, and on a Responses list
    /// too short for the index. This keeps the positional pairing set up in PopulateReport.
    /// </summary>
    private static void AddKnownParticipantResponses(QuestionResult question, QuestionSummary summary,
      int questionIndex, List<PageBlock> anonymousExcluded)
    {
      if (summary.Anonymous)
      {
        throw new ArgumentException("");
      }
      foreach (PageBlock participant in anonymousExcluded)
      {
        if (participant.Anonymous)
        {
          throw new ArgumentException("");
        }
        List<SurveyResponse> responses = participant.Responses;
        if (questionIndex >= responses.Count)
        {
          throw new ArgumentException("" + questionIndex + "" + responses.Count + "");
        }
        SurveyResponse response = responses[questionIndex];
        summary.KnownParticipantResponses.Add(response);
      }
    }

    /// <summary>
    /// Drops anonymous participants, sorts the rest by session total in ascending order, and takes
    /// a quarter, rounded, from each end. Math.Round rounds halves to even: 10 participants give
    /// 2.5, so 2 per tier (indices 0-1 and 8-9); 14 give 3.5, so 4. With 0, 1 or 2 participants,
    /// both tiers are empty. Because a tier never exceeds half the list, the two tiers cannot
    /// overlap.
    /// </summary>
    private static void SplitParticipants(List<PageBlock> participantResponses, ParticipantGroup lowerGroup,
      ParticipantGroup upperGroup)
    {
      if (participantResponses == null)
      {
        throw new ArgumentNullException("participantResponses", "Should not be null");
      }
      if (lowerGroup == null)
      {
        throw new ArgumentNullException("lowerGroup", "Should not be null");
      }
      if (upperGroup == null)
      {
        throw new ArgumentNullException("upperGroup", "Should not be null");
      }
      List<PageBlock> scoredParticipants = new List<PageBlock>();
      foreach (PageBlock participant in participantResponses)
      {
        if (participant.Anonymous) continue;
        scoredParticipants.Add(participant);
      }
      // Ascending order puts the lowest totals at the front, so the first range is the lower tier
      // and the last range is the upper tier.
      scoredParticipants.Sort((x, y) => x.ResponseScoreSessionTotal.CompareTo(y.ResponseScoreSessionTotal));
      int tierSize = (int)Math.Round(0.25 * scoredParticipants.Count());
      int lowerStart = 0;
      lowerGroup.Participants = scoredParticipants.GetRange(lowerStart, tierSize);
      int upperStart = scoredParticipants.Count() - tierSize;
      upperGroup.Participants = scoredParticipants.GetRange(upperStart, tierSize);
    }

    /// <summary>
    /// Builds the answer rows of a multiple-choice question and credits tier members who chose any
    /// answer scoring above the question minimum. The Ratios and Counts arrays must have at least
    /// as many entries as there are answers, or indexing them throws. Unknown answers are added by
    /// ReportCalculator after the listed ones, and only then are all rows attached.
    /// </summary>
    private static void CalculateScores(QuestionResult column, ParticipantGroup lowerGroup,
      ParticipantGroup upperGroup, ParticipantTracker lowerTierParticipants,
      ParticipantTracker upperTierParticipants, QuestionSummary columnData,
      List<QuestionAnalysis> sessionResultsQuestions, ORSession session)
    {
      if (column == null)
      {
        throw new ArgumentNullException("column", "Should not be null");
      }
      if (lowerGroup == null)
      {
        throw new ArgumentNullException("lowerGroup", "Should not be null");
      }
      if (upperGroup == null)
      {
        throw new ArgumentNullException("upperGroup", "Should not be null");
      }
      if (lowerTierParticipants == null)
      {
        throw new ArgumentNullException("lowerTierParticipants", "Should not be null");
      }
      if (upperTierParticipants == null)
      {
        throw new ArgumentNullException("upperTierParticipants", "Should not be null");
      }
      if (columnData == null)
      {
        throw new ArgumentNullException("columnData", "Should not be null");
      }
      if (session == null)
      {
        throw new ArgumentNullException("session");
      }
      QuestionType qType = column.Question;
      AnswerType[] answers = qType.Answers;
      int correctAnswers = answers.Length;
      CountDistribution scoring = column.SlideScoreData;
      // Code point 65 is "A"; it rises with each answer, so alpha-styled bullets run A, B, C while
      // numeric ones run 1, 2, 3.
      int answerNumber = 65; //A
      int bulletCount = 1;
      double[] scores = scoring.Ratios;
      int[] weightedCountScores = scoring.Counts;
      List<AnswerSummary> answerList = new List<AnswerSummary>();
      for (int i = 0; i < correctAnswers; i++)
      {
        int weightedCount = weightedCountScores[i];
        double score = scores[i];
        AnswerType a = answers[i];
        string bullet = bulletCount.ToString();
        BulletStyleInfo style = BulletStyleInfo.ParseStyle(qType.PPAnswerBulletStyle);
        if (style.IsAlpha())
        {
          bullet = Char.ConvertFromUtf32(answerNumber);
        }
        // Anonymous questions have no respondent identities, so tier counts stay empty and both
        // indexes rest on zero counts.
        if (!qType.Anonymous)
        {
          // Any answer worth more than the minimum counts as credited. For example, with a minimum
          // of 0, answers worth 1 and 2 both credit their choosers.
          if (a.Points > columnData.MinScore)
          {
            AddCorrectRespondersToTiers(column, a, lowerGroup, upperGroup, lowerTierParticipants,
              upperTierParticipants);
          }
        }
        AnswerSummary answer =
          new AnswerSummary(a.Text, weightedCount, score, bullet, a.Points);
        answerList.Add(answer);
        answerNumber++;
        bulletCount++;
      }
      ReportCalculator.CountUnknownAnswers(sessionResultsQuestions, column, answerList);
      columnData.Answers.AddRange(answerList);
    }

    /// <summary>
    /// Looks up who chose the given answer and records each one in the tracker of whichever tier
    /// contains them. Since the tiers do not overlap, each respondent lands in at most one tracker;
    /// respondents in neither tier are ignored. Each membership check scans the tier list.
    /// </summary>
    private static void AddCorrectRespondersToTiers(QuestionResult q,
      AnswerType answerType, ParticipantGroup lowerGroup, ParticipantGroup upperGroup,
      ParticipantTracker lowerTierParticipants, ParticipantTracker upperTierParticipants)
    {
      if (q == null)
      {
        throw new ArgumentNullException("q", "Should not be null");
      }
      if (answerType == null)
      {
        throw new ArgumentNullException("answerType", "Should not be null");
      }
      if (lowerGroup == null)
      {
        throw new ArgumentNullException("lowerGroup", "Should not be null");
      }
      if (upperGroup == null)
      {
        throw new ArgumentNullException("upperGroup", "Should not be null");
      }
      if (lowerTierParticipants == null)
      {
        throw new ArgumentNullException("lowerTierParticipants", "Should not be null");
      }
      if (upperTierParticipants == null)
      {
        throw new ArgumentNullException("upperTierParticipants", "Should not be null");
      }
      List<int> participantIds = ResponseScoring.GetRespondentIdsForSlide(q, answerType.ID);
      foreach (int participantId in participantIds)
      {
        if (lowerGroup.Participants.Any(p => p.ID == participantId))
        {
          lowerTierParticipants.ParticipantIds.Add(participantId);
        }
        if (upperGroup.Participants.Any(p => p.ID == participantId))
        {
          upperTierParticipants.ParticipantIds.Add(participantId);
        }
      }
    }
  }
}
