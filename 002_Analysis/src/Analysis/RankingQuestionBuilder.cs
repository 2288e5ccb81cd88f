namespace Analysis
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using SelnoNia.Application_Core.XML.Binding;

  public static class RankingQuestionBuilder
  {
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(RankingQuestionBuilder));

    /// <summary>
    /// Initialize a simply Ranking XML structure.
    /// </summary>
    /// <param name="xmlDocument">XML document to initialize with simple structure (adds a few more)</param>
    public static void InitializeRankingData(RankingDataType xmlDocument)
    {
      if (xmlDocument == null)
      {
        throw new ArgumentNullException("xmlDocument");
      }

      // The version is taken from the cached latest schema, so a new record is always stamped with
      // the current format.
      xmlDocument.RankingDataVersion = (decimal)SessionSchemaCache.RankingDataLatest.Version;
      // Each call replaces any existing Guid, so calling this on an existing record gives it a new
      // identity.
      xmlDocument.Guid = new GuidKey().ToString();
    }

    /// <summary>
    /// Figure out the questions that will be needed for a ranking operation given the expected number of criteria.
    /// </summary>
    /// <param name="rankedItems">Items being ranked.</param>
    /// <param name="numberOfCriteria">How many criteria will be needed for the ranking.</param>
    /// <param name="quickSortAlgorithmChosen">When true the questions are grouped by criterion, otherwise by ranked item.</param>
    /// <returns>Questions needed to perform analysis.</returns>
    public static RankingQuestionType[] CreateRankingQuestions(RankedItemType[] rankedItems, int numberOfCriteria, bool quickSortAlgorithmChosen)
    {
      if (rankedItems == null)
      {
        throw new ArgumentNullException("rankedItems");
      }
      else if (numberOfCriteria < 1 || numberOfCriteria > 3)
      {
        throw new ArgumentException(ResourceStrings.GetString(12000) + numberOfCriteria + ResourceStrings.GetString(12043));
      }

      log.Debug("Number of criteria: " + numberOfCriteria + ", user has decided to use optimized system to reduce number of questions: " + quickSortAlgorithmChosen);

      List<RankingQuestionType> rankingQuestions;
      if (quickSortAlgorithmChosen)
      {
        rankingQuestions = RankingQuestionCreationWithSimplification(rankedItems, numberOfCriteria);
      }
      else
      {
        rankingQuestions = RankingQuestionCreationNoSimplification(rankedItems, 
                                                                   numberOfCriteria);
      }

      // An empty item array passes validation and yields an empty array, not an error.
      return rankingQuestions.ToArray();
    }

    /// <summary>
    /// Unlike CreateRankingQuestions, which yields one base question per item per criterion, this
    /// yields full pairwise comparisons.
    /// </summary>
    public static RankingQuestionType[] BuildRankingQuestions(RankedItemType[] rankedItems, int numberOfCriteria, bool quickSortAlgorithmChosen)
    {
      if (rankedItems == null)
      {
        throw new ArgumentNullException("rankedItems");
      }
      else if (numberOfCriteria < 1 || numberOfCriteria > 3)
      {
        throw new ArgumentException(ResourceStrings.GetString(12000) + numberOfCriteria + ResourceStrings.GetString(12043));
      }

      log.Debug("Number of criteria: " + numberOfCriteria + ", user has decided to use optimized system to reduce number of questions: " + quickSortAlgorithmChosen);

      List<RankingQuestionType> rankingQuestions;
      if (quickSortAlgorithmChosen)
      {
        rankingQuestions = QuickSortAlgorithmCreationWithSimplification(rankedItems, numberOfCriteria);
      }
      else
      {
        rankingQuestions = RankingQuestionCreationOnBestOrderOfItems(rankedItems,
                                                                     numberOfCriteria);
      }

      return rankingQuestions.ToArray();
    }

    /// <summary>
    /// Clear all criteria values.
    /// </summary>
    /// <param name="rankingData">XML to clear criteria values on</param>
    public static void ResetCriterionValues(RankingDataType rankingData)
    {
      if (rankingData == null)
      {
        throw new ArgumentNullException("rankingData");
      }

      // Throws if RankedItems is null, since only rankingData itself is checked.
      foreach (RankedItemType rankedItemType in rankingData.RankedItems)
      {
        rankedItemType.FirstCriterionValue = 0;
        // The Specified flag decides whether the optional value is written; clearing it when the
        // criterion is absent keeps a stale value from being serialized.
        if (rankingData.SecondCriterion != null)
        {
          rankedItemType.SecondCriterionValue = 0;
          rankedItemType.SecondCriterionValueSpecified = true;
        }
        else
        {
          rankedItemType.SecondCriterionValueSpecified = false;
        }

        // Same rule as the second criterion: the flag follows whether the criterion exists, not
        // the old value.
        if (rankingData.ThirdCriterion != null)
        {
          rankedItemType.ThirdCriterionValue = 0;
          rankedItemType.ThirdCriterionValueSpecified = true;
        }
        else
        {
          rankedItemType.ThirdCriterionValueSpecified = false;
        }
      }
    }

    /// <summary>
    /// Set the default criteria values.
    /// </summary>
    /// <param name="rankingData">XML to reset on</param>
    public static void SetDefaultCriterionValues(RankingDataType rankingData)
    {
      if (rankingData == null)
      {
        throw new ArgumentNullException("rankingData");
      }

      // Throws if RankedItems is null, since only rankingData itself is checked.
      foreach (RankedItemType rankedItemType in rankingData.RankedItems)
      {
        rankedItemType.FirstCriterionValue = 0;
        if (rankingData.SecondCriterion != null)
        {
          rankedItemType.SecondCriterionValue = 0;
          rankedItemType.SecondCriterionValueSpecified = true;
        }
        else
        {
          rankedItemType.SecondCriterionValueSpecified = false;
        }

        if (rankingData.ThirdCriterion != null)
        {
          // The third criterion defaults to 1 while the first and second default to 0; this is the
          // only difference from ResetCriterionValues.
          rankedItemType.ThirdCriterionValue = 1;
          rankedItemType.ThirdCriterionValueSpecified = true;
        }
        else
        {
          rankedItemType.ThirdCriterionValueSpecified = false;
        }
      }
    }

    /// <summary>
    /// Groups by criterion: every item for criterion 1, then every item for criterion 2. Two items
    /// and two criteria give A1, B1, A2, B2.
    /// </summary>
    private static List<RankingQuestionType> RankingQuestionCreationWithSimplification(RankedItemType[] rankedItems, int numberOfCriteria)
    {
      List<RankingQuestionType> rankingQuestions = new List<RankingQuestionType>();

      for (int currentCriterion = 1; currentCriterion <= numberOfCriteria; currentCriterion++)
      {
        foreach (RankedItemType rankedItem in rankedItems)
        {
          RankingQuestionType rankingQuestion = CreateBaseQuestionForRankedItem(rankedItem, currentCriterion);
          rankingQuestions.Add(rankingQuestion);
        }
      }

      return rankingQuestions;
    }

    /// <summary>
    /// Loops criterion outermost, so all pairs for criterion 1 come before any pair for criterion
    /// 2.
    /// </summary>
    private static List<RankingQuestionType> QuickSortAlgorithmCreationWithSimplification(RankedItemType[] rankedItems, int numberOfCriteria)
    {
      List<RankingQuestionType> rankingQuestions = new List<RankingQuestionType>();

      for (int currentCriterion = 1; currentCriterion <= numberOfCriteria; currentCriterion++)
      {
        foreach (RankedItemType rankedItem in rankedItems)
        {
          CreateQuestionsForRankedItem(rankedItem, currentCriterion, rankedItems, rankingQuestions);
        }
      }

      return rankingQuestions;
    }

    /// <summary>
    /// Same questions as the criterion-grouped builder but grouped by item: two items and two
    /// criteria give A1, A2, B1, B2.
    /// </summary>
    private static List<RankingQuestionType> RankingQuestionCreationNoSimplification(RankedItemType[] rankedItems, int numberOfCriteria)
    {
      List<RankingQuestionType> rankingQuestions = new List<RankingQuestionType>();

      foreach (RankedItemType rankedItem1 in rankedItems)
      {
        for (int currentCriterion = 1; currentCriterion <= numberOfCriteria; currentCriterion++)
        {
          RankingQuestionType rankingQuestion = CreateBaseQuestionForRankedItem(rankedItem1, currentCriterion);
          rankingQuestions.Add(rankingQuestion);
        }
      }

      return rankingQuestions;
    }

    /// <summary>
    /// Loops item outermost, so each item's pairs for every criterion come before the next item's.
    /// The set of pairs matches the criterion-ordered builder; only the order differs.
    /// </summary>
    private static List<RankingQuestionType> RankingQuestionCreationOnBestOrderOfItems(RankedItemType[] rankedItems, int numberOfCriteria)
    {
      List<RankingQuestionType> rankingQuestions = new List<RankingQuestionType>();

      foreach (RankedItemType rankedItem in rankedItems)
      {
        for (int currentCriterion = 1; currentCriterion <= numberOfCriteria; currentCriterion++)
        {
          CreateQuestionsForRankedItem(rankedItem, currentCriterion, rankedItems, rankingQuestions);
        }
      }

      return rankingQuestions;
    }

    /// <summary>
    /// Creates a question comparing the given ranked item with every other ranked item for one criterion,
    /// skipping any pair that already has a question for that criterion. Every item is compared with every other, so the work is O(N^2).
    /// </summary>
    /// <param name="rankedItem">Item the questions are created for</param>
    /// <param name="criteria">Criterion the questions are asked on</param>
    /// <param name="rankedItems">All items being ranked</param>
    /// <param name="rankingQuestions">Questions created so far; new questions are added to it</param>
    private static void CreateQuestionsForRankedItem(RankedItemType rankedItem, int criteria, RankedItemType[] rankedItems, List<RankingQuestionType> rankingQuestions)
    {
      // With three distinct items and one criterion this adds A-B, A-C, then B-C, because B-A and
      // C-A are found by the skip check: three questions, N*(N-1)/2 per criterion.
      foreach (RankedItemType rankedItem2 in rankedItems)
      {
        //We do not want "is this better than itself"
        if (rankedItem2.Guid != rankedItem.Guid)
        {
          if (SkipOverAlreadyCreatedQuestion(criteria, rankedItem, rankedItem2, rankingQuestions))
          {
            continue;
          }

          var rankingQuestionType = new RankingQuestionType();
          rankingQuestionType.Criterion = criteria;
          rankingQuestionType.FirstRankedItem = rankedItem.Guid;
          rankingQuestionType.SecondRankedItem = rankedItem2.Guid;

          rankingQuestions.Add(rankingQuestionType);
        }
      }
    }

    /// <summary>
    /// Example: Let criteria = 1
    /// Q1.First == "A" && Q1.Second == "B"
    /// Q1.Criterion == 1
    /// 
    /// "A" -> FirstRankedItem
    /// "B" -> SecondRankedItem
    /// 
    /// Condition is met including the first statements, where Q1.First == "B" && Q1.Second == "A"
    /// 
    /// Q1.Criteron == 1
    /// </summary>
    /// <param name="criteria">Criteria a question will be compared on</param>
    /// <param name="rankedItem">First ranked item being compared between an item to be ranked in the system</param>
    /// <param name="rankedItem2">Second ranked item being compared between an item to be ranked in the system</param>
    /// <param name="rankingQuestions">Ranking questions created which now need to potentially be skipped over</param>
    /// <returns>True if the question should be skipped, false if not</returns>
    private static bool SkipOverAlreadyCreatedQuestion(
      int criteria,
      RankedItemType rankedItem,
      RankedItemType rankedItem2,
      List<RankingQuestionType> rankingQuestions)
    {
      // A pair counts as already asked when the same two items appear in either order for the same
      // criterion, so A-B and B-A yield one question. Each call scans the whole list, making the
      // build quadratic in the number of questions.
      return rankingQuestions.Any(Q => Q.Criterion == criteria &&
                                      ((Q.FirstRankedItem == rankedItem.Guid &&
                                        Q.SecondRankedItem == rankedItem2.Guid) ||
                                       (Q.FirstRankedItem == rankedItem2.Guid &&
                                        Q.SecondRankedItem == rankedItem.Guid)));

    }

    /// <summary>
    /// A base question names only the first item; its second item stays unset, so the caller gets
    /// one question per item per criterion rather than a comparison pair.
    /// </summary>
    private static RankingQuestionType CreateBaseQuestionForRankedItem(RankedItemType rankedItem1, int criteria)
    {
      var rankingQuestionType = new RankingQuestionType();
      rankingQuestionType.FirstRankedItem = rankedItem1.Guid;
      rankingQuestionType.Criterion = criteria;
      return rankingQuestionType;
    }
  }
}
