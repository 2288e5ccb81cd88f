/*
 * Turns response counts into per-item criterion scores for a ranking exercise. ProcessRanking
 * calls RankingQuestionBuilder.ResetCriterionValues and then walks every ranking question. For
 * each one it finds the question in the session cache and gets its count distribution from
 * ResponseScoring. It then hands the question to either the paired-comparison or the criterion
 * handler. Both handlers find ranked items through GuidKey string matching. They write their
 * results straight into the First, Second or ThirdCriterionValue of the RankedItemType objects
 * held in rankingData.RankedItems. The public helpers read criterion names, maximums and values by
 * a 1-based criterion number.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using log4net;
using SelnoNia.Application_Core.XML.Binding;

namespace Analysis {
    public static class RankingHelper {
        private static readonly ILog log = log4net.LogManager.GetLogger(typeof(RankingHelper));

        /// <summary>
        /// Matches by exact string equality against itemGuid.ToString(), which is upper-case and
        /// hyphenated, so an item whose Guid is stored in lower case or in braces is not found.
        /// Single throws InvalidOperationException when no item matches or when more than one does.
        /// </summary>
        public static SelnoNia.Application_Core.XML.Binding.RankedItemType FindRankedItem(GuidKey itemGuid, SelnoNia.Application_Core.XML.Binding.RankedItemType[] rankedItems) {
            RankedItemType rankedItem = default(RankedItemType);
            if (rankedItems == null) {
                throw new ArgumentNullException("rankedItems");
            }
            rankedItem = rankedItems.Where(item => item.Guid == itemGuid.ToString()).Single();
            return rankedItem;
        }

        /// <summary>
        /// The count comes from the highest criterion name that is set, not from how many are set:
        /// First and Third set with Second null still gives 3. With neither Second nor Third set it
        /// gives 1, even if FirstCriterion is null.
        /// </summary>
        public static Int32 CountCriteria(SelnoNia.Application_Core.XML.Binding.RankingDataType rankingData) {
            if (rankingData == null) {
                throw new ArgumentNullException("rankingData");
            }
            int criteriaCount = 1;
            if (rankingData.ThirdCriterion != null) {
                criteriaCount = 3;
            } else if (rankingData.SecondCriterion != null) {
                criteriaCount = 2;
            }
            return criteriaCount;
        }

        /// <summary>
        /// Maps 1, 2 or 3 to the matching criterion name. The range is checked before the null
        /// check, so a bad number is reported even when rankingData is null. Criteria 2 and 3 can
        /// return null when that name is unset.
        /// </summary>
        public static String GetCriterion(Int32 criterion, SelnoNia.Application_Core.XML.Binding.RankingDataType rankingData) {
            string criterionName = null;
            if (criterion < 1 || criterion > 3) {
                throw new ArgumentException("The criterion must be 1, 2 or 3, was " + criterion + ".");
            }
            if (rankingData == null) {
                throw new ArgumentNullException("rankingData");
            }
            if (criterion == 1) {
                criterionName = rankingData.FirstCriterion;
            } else if (criterion == 2) {
                criterionName = rankingData.SecondCriterion;
            } else if (criterion == 3) {
                criterionName = rankingData.ThirdCriterion;
            } else {
                throw new ArgumentException("The criterion must be 1, 2 or 3, was " + criterion);
            }
            return criterionName;
        }

        /// <summary>
        /// Criterion 1 is always returned as stored. Criteria 2 and 3 are returned only when their
        /// Specified flag is true, the XmlSerializer pattern for optional value-type elements;
        /// otherwise it throws ArgumentException. ProcessCriterionQuestion relies on this throw to
        /// reject a question before touching any item.
        /// </summary>
        public static Double GetCriterionMaxValue(Int32 criterion, SelnoNia.Application_Core.XML.Binding.NormalizedCriteriaValuesType normalizedCriteriaValues) {
            double maxValue = 0;
            if (criterion < 1 || criterion > 3) {
                throw new ArgumentException("The criterion must be 1, 2 or 3, was " + criterion + ".");
            }
            if (normalizedCriteriaValues == null) {
                throw new ArgumentNullException("normalizedCriteriaValues");
            }
            if (criterion == 1) {
                maxValue = normalizedCriteriaValues.FirstCriterionMaxValue;
            } else if (criterion == 2) {
                if (!normalizedCriteriaValues.SecondCriterionMaxValueSpecified) {
                    throw new ArgumentException("The criterion must be 1, 2 or 3, was " + criterion + " (the second criterion is missing).");
                }
                maxValue = normalizedCriteriaValues.SecondCriterionMaxValue;
            } else if (criterion == 3) {
                if (!normalizedCriteriaValues.ThirdCriterionMaxValueSpecified) {
                    throw new ArgumentException("The criterion must be 1, 2 or 3, was " + criterion + " (the third criterion is missing).");
                }
                maxValue = normalizedCriteriaValues.ThirdCriterionMaxValue;
            } else {
                throw new ArgumentException("The criterion must be 1, 2 or 3, was " + criterion);
            }
            return maxValue;
        }

        /// <summary>
        /// There is no up-front range check here: a number outside 1..3 falls through to the final
        /// else. Values 2 and 3 throw if the item's Specified flag is false, and the message names
        /// the item.
        /// </summary>
        public static double GetCriterionValue(SelnoNia.Application_Core.XML.Binding.RankedItemType rankedItem, Int32 criterion) {
            if (rankedItem == null) {
                throw new ArgumentNullException("rankedItem");
            }
            if (criterion == 1) {
                return rankedItem.FirstCriterionValue;
            } else if (criterion == 2) {
                if (!rankedItem.SecondCriterionValueSpecified) {
                    throw new ArgumentException("No second criterion value, yet it has been asked, for ranked item " + rankedItem.Name);
                }
                return rankedItem.SecondCriterionValue;
            } else if (criterion == 3) {
                if (!rankedItem.ThirdCriterionValueSpecified) {
                    throw new ArgumentException("No third criterion value, yet it has been asked, for ranked item " + rankedItem.Name);
                }
                return rankedItem.ThirdCriterionValue;
            } else {
                throw new ArgumentException("The criterion must be 1, 2 or 3, was " + criterion);
            }
        }

        /// <summary>
        /// Only session is validated here. It throws ArgumentException rather than
        /// ArgumentNullException, and rankingData is passed on without a check.
        /// </summary>
        public static void ProcessRanking(SelnoNia.Application_Core.XML.Binding.RankingDataType rankingData, SessionBase session) {
            // Fail fast.
            if (session == null) {
                throw new ArgumentException("A scoring context must be provided.");
            }

            log.Debug("Processing test scores...");

            // The reset must run before the loop: paired comparison adds to item values with +=,
            // so values left over from an earlier run would be summed in.
            RankingQuestionBuilder.ResetCriterionValues(rankingData);
            ProcessRankingQuestions(rankingData, session);
        }

        private static void ProcessRankingQuestions(SelnoNia.Application_Core.XML.Binding.RankingDataType rankingData, SessionBase session) {
            // Iterate over all ranking questions

            // Get ranking questions stuff.           
            RankingQuestionType[] rankingQuestions = rankingData.RankingQuestions;
            // When both configs are present the auto-created one wins and the existing config is
            // ignored.
            AutoCreatedRankingQuestionsConfigType autoCreatedConfig = rankingData.AutoCreatedQuestionsConfig;
            ExistingRankingQuestionsConfigType existingConfig = rankingData.ExistingQuestionsConfig;
            NormalizedCriteriaValuesType normalizedCriteriaValues = null;
            bool isAutoCreated = false;
            bool hasPairedComparison = false;
            bool includeNoPreference = false;
            bool hasNormalizedValues = false;

            // Detect ranking question mode
            if (autoCreatedConfig != null) {
                isAutoCreated = true;
                // Auto mode without PairedComparison falls through to ProcessCriterionQuestion
                // with normalizedCriteriaValues still null, so it scores raw ranks.
                var pairedComparison = autoCreatedConfig.PairedComparison;
                if (pairedComparison != null) {
                    hasPairedComparison = true;
                    includeNoPreference = pairedComparison.IncludeNoPreference;
                }
            } else if (existingConfig != null) {
                // Existing mode without NormalizedCriteriaValues also scores raw ranks 1..binCount
                // instead of scaled values.
                normalizedCriteriaValues = existingConfig.NormalizedCriteriaValues;
                if (normalizedCriteriaValues != null) {
                    hasNormalizedValues = true;
                }
            } else {
                // This is reached after the reset has already run, so the item values are left
                // reset but unscored.
                throw new ArgumentException("Either AutoCreatedQuestionsConfig or ExistingQuestionsConfig must be provided.");
            }

            // Get the items...
            RankedItemType[] rankedItems = rankingData.RankedItems;

            // Process all questions
            log.Debug("Ranking Questions Type is: " + rankingQuestions.Length + ", auto created foo: " + isAutoCreated
                + ", has pairedComparison " + hasPairedComparison
                + ", include no preference " + includeNoPreference
                + ", existing questions cfg" + hasNormalizedValues);
            // The session cache is searched once per question to find the question matching its
            // QuestionGuid.
            var presentation = session.Cache;
            for (int questionIndex = 0; questionIndex < rankingQuestions.Length; ++questionIndex) {
                // Get the ranking question...
                RankingQuestionType rankingQuestion = rankingData.RankingQuestions[questionIndex];
                string questionGuid = rankingQuestion.QuestionGuid;
                // The GuidKey constructor throws ArgumentNullException on a null QuestionGuid and
                // FormatException on a malformed one, which stops the whole loop midway.
                GuidKey questionKey = new GuidKey(questionGuid);

                // ... and find the corresponded slide for this question.
                QuestionType question =ResponseScoring.FindQuestionForShape(questionKey, presentation);
                
                // These flags are passed through to DoScoreRunningVariableStuff unchanged.
                bool firstFlag = false;
                bool secondFlag = true;
                // Each question gets its own distribution, whose Counts, BinCount and Total feed
                // the handler chosen below.
                CountDistribution distribution = ResponseScoring.DoScoreRunningVariableStuff(question, firstFlag, secondFlag, session.Document);

                if (hasPairedComparison) {
                    ProcessPairedComparison(rankingQuestion, rankedItems, includeNoPreference, question, distribution);
                } else {
                    ProcessCriterionQuestion(rankingQuestion, rankedItems, normalizedCriteriaValues, question, distribution);
                }
            }

            log.Debug("Done processing ranking question results (" + rankingQuestions.Length + ").");
        }

        /// <summary>
        /// Splits the votes of one A-versus-B question between two items. Example: counts {6, 2, 2}
        /// with Total 10 gives first 0.6, second 0.2 and no-preference 2/2/10 = 0.1, so the first
        /// item gains 0.7 and the second 0.3.
        /// </summary>
        private static void ProcessPairedComparison(SelnoNia.Application_Core.XML.Binding.RankingQuestionType rankingQuestion, SelnoNia.Application_Core.XML.Binding.RankedItemType[] rankedItems, Boolean includeNoPreference, SelnoNia.Application_Core.XML.Binding.QuestionType question, CountDistribution distribution) {
            string firstItemGuid = rankingQuestion.FirstRankedItem;
            string secondItemGuid = rankingQuestion.SecondRankedItem;
            GuidKey firstItemKey = new GuidKey(firstItemGuid);
            GuidKey secondItemKey = new GuidKey(secondItemGuid);

            // Get actual value items from item vector
            SelnoNia.Application_Core.XML.Binding.RankedItemType firstItem = RankingHelper.FindRankedItem(firstItemKey, rankedItems);
            // Both items are looked up before any value changes, so a missing or duplicated item
            // aborts the question without a partial update.
            SelnoNia.Application_Core.XML.Binding.RankedItemType secondItem = RankingHelper.FindRankedItem(secondItemKey, rankedItems);

            // Get the slide-specific bin count
            int binCount = distribution.BinCount;

            log.Debug("Processing question " + rankingQuestion.QuestionGuid + " with including no preference " + includeNoPreference
                + ", slide type " + question.SlideType + ", multiple responses " + question.MultipleResponses + ", duplicates " + question.DuplicatesAllowed + ", prio rankings " + question.PrioRanking + " and bin count " + binCount);

            // Get variables.
            int expectedBinCount = includeNoPreference ? 3 : 2;
            if (binCount != expectedBinCount) {
                log.Warn("Unexpected prio rankings: " + binCount
                    + " for slide " + question.SlideGUID + " ("+ expectedBinCount +").");
            }

            // Distribute score
            int[] counts = distribution.Counts;
            // counts[0] is read without a length check, so an empty Counts array throws
            // IndexOutOfRangeException.
            double firstScore = counts[0];
            double secondScore = 0;
            if (counts.Length >= 2) {
                secondScore = counts[1];
            }
            double noPreferenceScore = 0;
            // A third bin is always treated as no-preference, even when includeNoPreference is
            // false, and any bins past the third are ignored.
            if (counts.Length >= 3) {
                double noPreferenceCount = counts[2];
                // A no-preference vote is split in half between the two items, so each question
                // adds up to one whole vote in total.
                noPreferenceScore = noPreferenceCount / 2;
            }
            int total = distribution.Total;
            // With a Total of zero nothing is divided, and the raw counts are added as they are.
            if (total > 0) {
                firstScore /= total;
                secondScore /= total;
                noPreferenceScore /= total;
            }

            // Values are added, not assigned, so several questions on the same item pair and
            // criterion add up. A criterion outside 1..3 throws only here, after both lookups,
            // with no value changed.
            switch (rankingQuestion.Criterion) {
                case 1:
                    firstItem.FirstCriterionValue += firstScore;
                    firstItem.FirstCriterionValue += noPreferenceScore;
                    secondItem.FirstCriterionValue += secondScore;
                    secondItem.FirstCriterionValue += noPreferenceScore;
                    break;
                case 2:
                    firstItem.SecondCriterionValue += firstScore;
                    firstItem.SecondCriterionValue += noPreferenceScore;
                    secondItem.SecondCriterionValue += secondScore;
                    secondItem.SecondCriterionValue += noPreferenceScore;
                    break;
                case 3:
                    firstItem.ThirdCriterionValue += firstScore;
                    firstItem.ThirdCriterionValue += noPreferenceScore;
                    secondItem.ThirdCriterionValue += secondScore;
                    secondItem.ThirdCriterionValue += noPreferenceScore;
                    break;
                default:
                    throw new Exception("Invalid criterion number " + rankingQuestion.Criterion + ".");
            }
        }

        /// <summary>
        /// Sets one item's criterion value to the count-weighted average of the bin values. Example
        /// without normalization: binCount 4, counts {1, 2, 3, 4} and Total 10 give (1+4+9+16)/10 =
        /// 3.0.
        /// </summary>
        private static void ProcessCriterionQuestion(SelnoNia.Application_Core.XML.Binding.RankingQuestionType rankingQuestion, SelnoNia.Application_Core.XML.Binding.RankedItemType[] rankedItems, SelnoNia.Application_Core.XML.Binding.NormalizedCriteriaValuesType normalizedCriteriaValues, SelnoNia.Application_Core.XML.Binding.QuestionType question, CountDistribution distribution) {
            // Criterion number
            int criterion = rankingQuestion.Criterion;

            // Get the slide-specific bin count
            int binCount = distribution.BinCount;

            log.Debug("Processing question " + rankingQuestion.QuestionGuid + ", slide type " + question.SlideType + ", multiple responses " + question.MultipleResponses + ", duplicates " + question.DuplicatesAllowed + ", prio rankings " + question.PrioRanking + " with bin count " + binCount);

            // Compute the maximum value, if any relevant
            bool isNormalized = (normalizedCriteriaValues != null);
            double maxValue = 0;
            if (isNormalized) {
                // This throws for a criterion outside 1..3 or for a missing max value for
                // criterion 2 or 3, before any item is looked up.
                maxValue = GetCriterionMaxValue(criterion, normalizedCriteriaValues);
            }
            // Get the distribution vector
            int[] counts = distribution.Counts;
            // Compute the actual value
            double weightedSum = 0;
            // Compute the sum of scores
            int total = distribution.Total;

            // The loop is bounded by BinCount, not by counts.Length, so Counts must hold at least
            // BinCount entries or the indexing throws.
            for (int binIndex = 0; binIndex < binCount; ++binIndex) {
                int rank = binIndex + 1;
                double binValue = rank;

                if (isNormalized) {
                    // Scale linearly up to the maximum criterion value.
                    binValue = ((((double)rank) / (double)binCount) * maxValue);
                }

                // Get frequency
                double frequency = counts[binIndex];
                weightedSum += (frequency * binValue);
            }

            double averageValue = 0;
            // A zero Total leaves the average at 0 and avoids a division by zero.
            if (total > 0) {
                averageValue = weightedSum / total;
            }

            // Note that, by specification, the first value must be a ranked item.
            string firstItemGuid = rankingQuestion.FirstRankedItem;
            GuidKey firstItemKey = new GuidKey(firstItemGuid);
            // Only the first item is updated, and the assignment overwrites any earlier value for
            // this criterion, so the last question on an item and criterion wins.
            RankedItemType firstItem = FindRankedItem(firstItemKey, rankedItems);

            int criterionNumber = criterion;
            switch (criterionNumber) {
                case 1:
                    firstItem.FirstCriterionValue = averageValue;
                    break;
                case 2:
                    firstItem.SecondCriterionValue = averageValue;
                    break;
                case 3:
                    firstItem.ThirdCriterionValue = averageValue;
                    break;
                // This is reached only in raw-rank mode, because in normalized mode
                // GetCriterionMaxValue has already thrown ArgumentException for a bad number.
                default:
                    throw new Exception("Invalid criterion number " + rankingQuestion.Criterion + ".");
            }
        }
    }

    /// <summary>
    /// Wraps a Guid so that two keys are equal when their Guids are equal, and gives the upper-case
    /// string form that ranked-item lookups compare against.
    /// </summary>
    public class GuidKey {
        private Guid guid;

        public GuidKey() {
            // Generate a new GUID
            this.guid = Guid.NewGuid();
        }

        public GuidKey(Guid guid) {
            // Copy the guid.
            this.guid = guid;
        }

        /// <summary>
        /// A null input throws ArgumentNullException with the name ItemGuid. Parsing uses new
        /// Guid(string), which accepts the standard formats case-insensitively and throws
        /// FormatException on anything else.
        /// </summary>
        public GuidKey(String guid) {
            if (guid == null) {
                throw new ArgumentNullException("ItemGuid");
            }
            this.guid = new Guid(guid);
        }

        public override string ToString() {
            // The default "D" format is 32 hex digits in hyphenated groups. Upper-casing it is
            // what lets FindRankedItem match items whose Guid strings are stored in upper case.
            return this.guid.ToString().ToUpper();
        }

        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }
            GuidKey other = obj as GuidKey;
            if (other == null) {
                return false;
            }
            // Only another GuidKey can be equal. A plain Guid with the same value compares
            // unequal.
            return guid.Equals(other.guid);
        }

        public override int GetHashCode() {
            // The hash comes from the wrapped Guid, so it stays consistent with Equals for
            // dictionary and set use.
            return this.guid.GetHashCode();
        }

        public Guid Value {
            get {
                return guid;
            }
        }
    }
}
