#region using

using SelnoNia.Application_Core.XML.Binding;

using log4net;

using System;
using System.Collections.Generic;
using System.Linq;

#endregion using

namespace Analysis {
   /// <summary>
   /// Represents a mutable entity for computing statistics related to a respondent group.
   /// When respondent group is anonymous, 
   /// this class handles statistics on a question-answer and uses the question-answer to respondent group mapping.
   /// When respondent group is not anonymous, this class handles statistics on a respondent group and uses the respondent to group mapping.
   /// </summary>
   public class QuestionAnalysis {
      #region Fields

      //Log4net reference
      private static readonly ILog Log = LogManager.GetLogger(typeof(QuestionAnalysis));

      /** Unique identifier for this group. */
      private Guid groupGuid;

      /** Question to which this group applies. */
      private QuestionType question;

      /** Restrict this group to a specific answer to the question. */
      private AnswerType answer;

      /** Minimum matching answers to the question. */
      private int optionCount;

      /** Total weight of the respondents in this group. */
      private double totalWeight;

      /** Group to which part of the statistics applies to. */
      private RespondentGroupType respondentGroup;

      /// <summary>
      /// Fixed at construction: false for group-based instances, and copied from the question's
      /// Anonymous flag for question-answer instances. It decides which of the two respondent maps
      /// is used and which Add method is accepted.
      /// </summary>
      private bool isAnonymous;

      /// <summary>
      /// Holds anonymous respondents keyed by their HexColor key. It is filled only while
      /// isAnonymous is true, so at most one of the two maps is ever non-empty.
      /// </summary>
      private Dictionary<HexColor, Respondent> anonymousRespondents = new Dictionary<HexColor, Respondent>();
      /// <summary>
      /// Holds named respondents keyed by their positive ID. It is filled only while isAnonymous is
      /// false.
      /// </summary>
      private Dictionary<int, Respondent> respondentsById = new Dictionary<int, Respondent>();

      /// <summary>
      /// Group-based constructor. The group's GUID string is parsed, not generated, so two
      /// instances built from the same group share a GroupGuid. Guid.Parse throws FormatException
      /// when the string is not a valid GUID.
      /// </summary>
      private QuestionAnalysis(RespondentGroupType respondentGroup) {
         if (respondentGroup == null) {
            throw new ArgumentNullException("g 1 ");
         }
         this.respondentGroup = respondentGroup;
         isAnonymous = false;
         // -1 marks "no option count", because group-based instances have no question. The
         // question-answer constructor only accepts values from 1 to 10.
         optionCount = -1;
         groupGuid = Guid.Parse(respondentGroup.GUID);
      }

      /// <summary>
      /// Cached comparer, created lazily on the first call to Respondents and shared by all
      /// instances, since it depends on nothing in any single instance.
      /// </summary>
      private static Comparison<Respondent> respondentComparison;

      #endregion Fields

      #region Constructors

      /// <summary>
      /// Question-answer constructor. The group GUID is freshly generated, so each call yields a
      /// distinct GroupGuid even when the arguments are identical.
      /// </summary>
      private QuestionAnalysis
          (QuestionType question, AnswerType answer,
           int optionCount) {
         if (question == null) {
            throw new ArgumentNullException("q  s");
         }
         if (answer == null) {
            throw new ArgumentNullException("a  c");
         }
         // optionCount must lie in 1..10. For example, 0 and 11 both throw ArgumentException.
         if (optionCount < 1) {
            throw new ArgumentException("L" + optionCount + " Z");
         }
         if (optionCount > 10) {
            throw new ArgumentException("L" + optionCount + " 06 G");
         }
         groupGuid = Guid.NewGuid();
         this.question = question;
         this.answer = answer;
         this.optionCount = optionCount;
         isAnonymous = question.Anonymous;
      }

      /// <summary>
      /// Returns QuestionAnalysis instance representing the set of questionnaires responses matching the supplied parameters.
      /// </summary>
      public static QuestionAnalysis CreateForQuestion
          (QuestionType question, AnswerType answer,
           int optionCount) {
         var analysis = new QuestionAnalysis(question, answer, optionCount);
         return analysis;
      }

      /// <summary>
      /// Returns QuestionAnalysis instance representing questionnaire responses within a respondent group.
      /// </summary>
      public static QuestionAnalysis CreateForGroup(RespondentGroupType respondentGroup) {
         if (respondentGroup == null) {
            throw new ArgumentNullException("g 1 ");
         }
         var analysis = new QuestionAnalysis(respondentGroup);
         return analysis;
      }

      #endregion Constructors

      #region Properties

      public bool HasRespondentGroup {
         //Returns true if this QuestionAnalysis instance is a respondent group, false if it's a question-answer.
         get {
            return respondentGroup != null;
         }
      }

      public bool IsAnonymous {
         //Returns true if this QuestionAnalysis instance handles anonymous responses.
         get {
            return isAnonymous;
         }
      }

      public RespondentGroupType RespondentGroup {
         //Returns the respondent group of this QuestionAnalysis instance.
         get {
            return respondentGroup;
         }
      }

      public QuestionType Question {
         //Returns the question of this QuestionAnalysis instance.
         get {
            return question;
         }
      }

      public AnswerType AnswerFormat {
         //Returns the answer of this QuestionAnalysis instance.
         get {
            return answer;
         }
      }

      public int OptionCount {
         //Returns the OptionCount(number of matched answers) for this QuestionAnalysis instance.
         get {
            return optionCount;
         }
      }

      public Guid GroupGuid {
         //Returns a guid for the QuestionAnalysis instance.
         get {
            return groupGuid;
         }
      }

      #endregion Properties

      #region Methods

      /// <summary>
      /// Adds a named respondent. Every check runs before the map is changed, so a rejected
      /// respondent leaves the count, the weight and the respondent's own groups untouched.
      /// </summary>
      public void AddRespondent(Respondent respondent) {
         if (respondent == null) {
            throw new ArgumentNullException("r");
         }
         //Adds a Respondent to this QuestionAnalysis.
         if (respondent.IsAnonymous) {
            throw new ArgumentException("resp i q,  bg m");
         }
         RespondentType respondentData = respondent.RespondentData;
         int id = respondentData.ID;
         if (id <= 0) {
            throw new ArgumentException("respondent.ID (" + id + ")  0");
         }
         if (isAnonymous) {
            throw new ArgumentException("Resp " + id + "  , bg  (" +
                                               groupGuid + ")  q_a group");
         }
         // Duplicate IDs are rejected instead of overwritten, so TotalWeight never counts the same
         // respondent twice.
         if (respondentsById.ContainsKey(id)) {
            throw new ArgumentException("resp  " + id);
         }
         respondentsById.Add(id, respondent);
         totalWeight += respondent.TotalWeight;
         // Registers the group back on the respondent. This runs last, so it only happens once the
         // respondent has actually been stored here.
         respondent.AddGroup(this);
      }

      /// <summary>
      /// Adds an anonymous respondent, keyed by its HexColor key. It mirrors AddRespondent: only an
      /// anonymous respondent is accepted, and only into an anonymous group.
      /// </summary>
      public void AddRespondentByGuid(Respondent respondent) {
         if (respondent == null) {
            throw new ArgumentNullException("resp");
         }
         //Adds an anonymous Respondent to this QuestionAnalysis.
         if (!respondent.IsAnonymous) {
            throw new ArgumentException("re  anon");
         }
         var key = respondent.Key;
         if (!isAnonymous) {
            throw new ArgumentException("resp " + key.Hex +
                                                   "  , bg  (" + groupGuid + ")  anonymous.");
         }
         // Duplicate keys are rejected so that TotalWeight never counts the same respondent twice.
         if (anonymousRespondents.ContainsKey(key)) {
            throw new ArgumentException("re already in gro" + key.Hex);
         }
         anonymousRespondents.Add(key, respondent);
         totalWeight += respondent.TotalWeight;
         respondent.AddGroup(this);
      }

      /// <summary>
      /// Throws for ids of zero or below, which can never be stored. Returns null when a valid id
      /// is absent.
      /// </summary>
      public Respondent GetRespondentById(int id) {
         //  Gets the Respondent with the specified ID from this group. If not found, returns null.
         if (id <= 0) {
            throw new ArgumentException("I" + id + " Z");
         }
         Respondent respondent;
         respondentsById.TryGetValue(id, out respondent);
         return respondent;
      }

      public Respondent GetRespondentByGuid(HexColor key) {
         //Gets the Respondent with the specified key.
         //  If not found, returns null.
         if (key == null) {
            throw new ArgumentNullException("ip key");
         }
         Respondent respondent;
         anonymousRespondents.TryGetValue(key, out respondent);
         return respondent;
      }

      /// <summary>
      /// Returns a new list on each call. Named respondents are sorted by ascending ID. Anonymous
      /// respondents are returned in the dictionary's enumeration order, with no sort applied.
      /// </summary>
      public List<Respondent> Respondents {
         get {
            if (isAnonymous) {
               return anonymousRespondents.Values.ToList();
            }
            var respondents = respondentsById.Values.ToList();
            // The ??= pattern creates the comparer once and then reuses it on every later call.
            respondents.Sort(respondentComparison = 
                                                       respondentComparison ??
                                                       delegate(Respondent first, Respondent second) {
                                                          RespondentType firstData = first.RespondentData,
                                                                        secondData = second.RespondentData;
                                                          int firstId = firstData.ID,
                                                            secondId =
                                                               secondData.ID;
                                                          return firstId.CompareTo(secondId);
                                                       });
            return respondents;
         }
      }

      /// <summary>
      ///    Given a question-answer combination, 
      ///    returns a bincounts (array of dimension = number of answers of the question)
      ///    with the bin frequencies (count) generated by this group of responses.
      /// </summary>
      /// <param name="questionResult">
      ///    question answer instance, which should denote the question and the 
      ///    answer given by respondents 
      /// </param> 
      /// <returns> bincounts - array of dimension = number of answers of the question,
      /// the array
      /// represents the frequency counts(# of respondents) for each bin. </returns>
      public CountDistribution TallyChoices(
          QuestionResult questionResult,
          bool includeNoResponse) {
         if (questionResult == null) {
            throw new ArgumentNullException("qa");
         }
         // Anonymous and named data must not be mixed, because the respondent map chosen by
         // isAnonymous must match the kind of result being asked about.
         if (questionResult.IsAnonymous != isAnonymous) {
            throw new
               ArgumentException("Cannot getStatistics across anonymous (" + questionResult.IsAnonymous +
                                 ") boundary. (" + isAnonymous + ")");
         }
         var question = questionResult.Question;
         if (!ResponseScoring.IsSupportedQuestion(question)) {
            throw new ArgumentException
               ("Cannot get answer statistics (bin counts) for single-select question (" + question.ID + " ) set.");
         }
         var answers = question.Answers;
         int binCount = answers.Length;
         var counts = new int[binCount];
         System.Collections.Generic.List<Respondent> allRespondents = isAnonymous ? anonymousRespondents.Values.ToList<Respondent>() : respondentsById.Values.ToList();
         System.Collections.Generic.List<Respondent> respondents = allRespondents;
         foreach (var respondent in respondents) {
            var questionAnswer = respondent.GetAnswer(question.ID);
            // A respondent who has no answer to this question contributes to no bin.
            if (questionAnswer == null) {
               continue;
            }
            if (questionAnswer.HasNoResponse) {
               if (!includeNoResponse) {
                  continue;
               }
               // Single() throws unless a no-response answer carries exactly one selected index.
               var index = questionAnswer.SelectedIndexes.Single();
               // Indexes are 1-based, so index == binCount is still valid and maps to the last
               // bin. Only index 0 or a negative index would fail, on the array access below.
               if (index > binCount) {
                  throw new Exception("Idx" + index + "  len" + binCount + "  Question_4=" + question.ID);
               }
               // Converts the 1-based index to a 0-based bin. For example, with 3 answers, index 3
               // goes to counts[2].
               var bin = index - 1;
               ++counts[bin];
            } else {
               var response = questionAnswer.Response;
               var indexes = ResponseScoring.GetPartIntValues(response);
               using (var enumerator = indexes.GetEnumerator()) {
                  while (enumerator.MoveNext()) {
                     var partIndex = enumerator.Current;
                     if (partIndex > binCount) {
                        throw new Exception("Idx" + partIndex + "  len" + binCount + "  Question_3=" + question.ID);
                     }
                     var partBin = partIndex - 1;
                     ++counts[partBin];
                  }
               }
            }
         }
         var distribution = new CountDistribution(counts);
         return distribution;
      }

      /// <summary>
      /// Given a question-answer combination, returns the bincounts of the answers, 
      /// each answer of a respondent counted once, together with the weight of each bin
      /// relative to the number of respondents in this group.
      /// </summary>
      /// <param name="questionResult">question answer instance denoting the question</param>
      /// <returns>bincounts and bin weights for the answers of the question</returns>
      public CountDistribution TallyChoicesWithPercentages(
          QuestionResult questionResult,
          bool includeNoResponse) {
         if (questionResult == null) {
            throw new ArgumentNullException("qa");
         }
         if (questionResult.IsAnonymous != isAnonymous) {
            throw new
               ArgumentException("Cannot getStatistics across anonymous (" +
                                 questionResult.IsAnonymous + ") boundary. (" +
                                 isAnonymous + ")");
         }

         //An array with q bins, ex : [ 1, 30, 5] when q = 3.
         var question = questionResult.Question;
         if (!ResponseScoring.IsSupportedQuestion(question)) {
            throw new ArgumentException
               ("Cannot get answer statistics (bin counts) for single-select question (" + question.ID + " ) set.");
         }

         var answers = question.Answers;
         int binCount = answers.Length;

         var counts = new int[binCount];
         System.Collections.Generic.List<Respondent> allRespondents = isAnonymous ? anonymousRespondents.Values.ToList<Respondent>() : respondentsById.Values.ToList();
         System.Collections.Generic.List<Respondent> respondents = allRespondents;
         foreach (var respondent in respondents) {
            var questionAnswer = respondent.GetAnswer(question.ID);
            if (questionAnswer == null) {
               continue;
            }
            if (questionAnswer.HasNoResponse) {
               if (!includeNoResponse) {
                  continue;
               }
               var index = questionAnswer.SelectedIndexes.Single();
               if (index > binCount) {
                  throw new Exception("Idx" + index + "  len" + binCount + "  Question_2=" + question.ID);
               }
               var bin = index - 1;
               ++counts[bin];
            } else {
               var response = questionAnswer.Response;
               var indexValues = ResponseScoring.GetPartIntValues(response);
               var indexList = indexValues.ToList();
               // The HashSet drops repeated indexes, so each respondent adds at most 1 to any bin.
               // This keeps every weight at or below 1.
               var uniqueIndexes = new System.Collections.Generic.HashSet<int>(indexList);
               foreach (var partIndex in uniqueIndexes) {
                  if (partIndex > binCount) {
                     throw new Exception("Idx" + partIndex + " exceeds binar" + binCount + "= for question3 " + question.ID);
                  }
                  var partBin = partIndex - 1;
                  ++counts[partBin];
               }
            }
         }
         var distribution = new CountDistribution(counts);
         // Weights are computed only after every count is final.
         ComputeWeights(distribution);
         return distribution;
      }

      /// <summary>
      /// Each weight is a bin count divided by the number of respondents in the group, not by the
      /// sum of the counts. For example, counts [1, 30, 5] with 40 respondents give [0.025, 0.75,
      /// 0.125]. For multi-select questions the weights can add up to more than 1. An empty group
      /// leaves every weight at 0, which avoids dividing by zero.
      /// </summary>
      private void ComputeWeights(CountDistribution distribution) {
         int[] counts = distribution.Counts;
         int binCount = counts.Length;
         var weights = new double[binCount];
         for (int i = 0; i < binCount; ++i) {
            double weight = 0; // ret value 
            int respondentCount = RespondentCount;
            if (respondentCount > 0) {
               // The count is converted to double first so the division is not integer division.
               // Otherwise 30/40 would give 0.
               double count = counts[i];
               weight = count / respondentCount;
            }
            weights[i] = weight;
         }
         distribution.Weights = weights;
      }


      /// <summary>
      /// Computes the total count in each bin for the provided answers to the question 
      /// over all the respondents in this respondent group.
      /// </summary>
      /// <param name="answers">List of strings for the answers to the question</param>
      /// <returns> array of dimension answers.Count + 1, the last bin counting the
      /// responses that match none of the answers, the array
      /// represents the frequency counts(# of respondents) for each bin. 
      /// </returns>

      public CountDistribution TallyTextAnswers(
          QuestionResult questionResult, List<string> answers,
          bool caseSensitive) {
         if (questionResult == null) {
            throw new ArgumentNullException("qa");
         }
         if (answers == null) {
            throw new ArgumentNullException("answers");
         }

         //Returns bincount with each bin containing a count of # users that gave that answer.
         //Returns type: CountDistribution
         return TallyTextAnswersCore(questionResult, answers, caseSensitive);
      }

      /**
       * Same as TallyTextAnswers, additionally computing the weight of each bin
       * relative to the number of respondents in this group.
       */

      public CountDistribution TallyTextAnswersWithPercentages(
          QuestionResult questionResult, List<string> answers,
          bool caseSensitive) {
         if (questionResult == null) {
            throw new ArgumentNullException("qa");
         }
         if (answers == null) {
            throw new ArgumentNullException("answers");
         }

         var distribution = TallyTextAnswersCore(questionResult, answers, caseSensitive);

         ComputeWeights(distribution);
         return distribution;
      }

      /**
       * Counts the text responses to a free text question.
       * 
       * @param questionResult
       *            question answer instance of a free text question
       * @param answers
       *            the answers to count, one bin each
       * @return returns CountDistribution binCounts, the last bin counting
       *         the responses matching none of the answers
       * @param caseSensitive
       *            when true expect
       *            the provided answers and responses to match on case.
       */
      private CountDistribution TallyTextAnswersCore(
          QuestionResult questionResult, List<string> answers,
          bool caseSensitive) {
         var question = questionResult.Question;
         if (!ResponseScoring.IsFreeTextQuestion(question)) {
            throw new
               ArgumentException("Cannot  IsFreeTextQuestion " + question.ID + "  IsFreeTextQuestiontrue IsFreeTextQuestion");
         }

         System.Collections.Generic.List<Respondent> allRespondents = isAnonymous ? anonymousRespondents.Values.ToList<Respondent>() : respondentsById.Values.ToList();
         int binCount = answers.Count;
         // The extra final slot is the catch-all bin for responses that match no provided answer.
         var counts = new int[binCount + 1]; //for unanswered
         int unansweredBin = counts.Length - 1; //unanswered. Unanswered case is M+ 1 = array_length - 1

         // Matching uses the invariant culture, so results do not depend on the machine's current
         // culture.
         System.StringComparison comparison = caseSensitive ? System.StringComparison.InvariantCulture : System.StringComparison.InvariantCultureIgnoreCase;
         foreach (var respondent in allRespondents) {
            var questionAnswer = respondent.GetAnswer(question.ID);
            if (questionAnswer == null) {
               continue;
            }
            // A no-response answer is not accepted for free-text questions here, and it aborts the
            // whole tally.
            if (questionAnswer.HasNoResponse) {
               throw new Exception("Missing question in respo" + question.ID + " re");
            }
            //Given alphanumeric answer as input from user, save as string
            var response = questionAnswer.Response;
            var values = ResponseScoring.GetPartStringValues(response);
            // Every counted free-text response must yield exactly one string value. Anything else
            // throws.
            if (values.Count() != 1) {
               throw new
                  Exception
                     ("Un" + values.Count() + "  Reso" + response.ID + " is fo" +
                      question.ID + "c767c0ec249aa958ef4894ef0f25f65f");
            }
            var value = values.Single();

            //Counts the response in the bin of the first matching answer.
            var matched = false;
            // Only the first equal answer receives the count. If the answers list contains
            // duplicates, the later copies always stay at 0.
            for (int i = 0; i < binCount; ++i) {
               var candidate = answers[i];
               if (candidate.Equals(value, comparison)) {
                  ++counts[i];
                  matched = true;
                  break;
               }
            }
            if (!matched) {
               ++counts[unansweredBin];
            }
         }

         var distribution = new CountDistribution(counts);
         return distribution;
      }

      ///The short-hand for specifying the total number of questionnaires available to this  
      ///respondent group
      public int RespondentCount {
         //The number of Respondent instances available to this group which specifies the total number of
         //questionnaires available to this respondent group.
         get {
            // Counts only the map that matches this instance's anonymity, which is the same map
            // the Tally methods iterate over.
            if (IsAnonymous) {
               return anonymousRespondents.Count;
            }
            return respondentsById.Count;
         }
      }

      /// <value>
      /// The total weight of the respondents in this group, for weighting the final result.
      /// </value>
      public double TotalWeight {
         get {
            return totalWeight;
         }
      }

      /// <summary>
      /// Adds the given weight to the total weight of this group.
      /// </summary>

      public void AddWeight(double weight) {
         // The weight is added unchecked, so a negative value lowers the total. It is independent
         // of RespondentCount, which the percentage weights use instead.
         totalWeight += weight;
      }

      #endregion Methods
   }
}
