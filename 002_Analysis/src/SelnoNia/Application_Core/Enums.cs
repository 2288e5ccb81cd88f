/*
 * Declares application-core enums for bullet styles, chart value label formats, default answer
 * options, slide types, question types and response denominators, then adds ILabelSet, four
 * read-only label strings, to the Analysis namespace.
 */
namespace SelnoNia.Application_Core
{
    /// <summary>
    /// Values are explicit and declared out of numeric order; 4 to 8 and 10 name no member.
    /// </summary>
    public enum BulletStyle
    {
        ppBulletAlphaUCParenRight = 11,
        ppBulletAlphaUCPeriod = 1,
        ppBulletAlphaLCParenRight = 9,
        ppBulletAlphaLCPeriod = 0,
        ppBulletArabicParenRight = 2,
        ppBulletArabicPeriod = 3,
    }

    /// <summary>
    /// Implicit values 0 to 6; the decimal places shown grow by one per step after
    /// Percentage_Integer up to Percentage_Three_Decimal.
    /// </summary>
    public enum ChartValueLabelFormat
    {
        Response_Count,
        Percentage_Integer,
        Percentage_One_Decimal,
        Percentage_Two_Decimal,
        Percentage_Three_Decimal,
        Text,
        QuestionNumber,
    }

    /// <summary>
    /// None is -1 and nothing is 0, so a default-initialized field is not None.
    /// </summary>
    public enum DefaultAnswerOption
    {
        None = -1,
        Answer_Option_1 = 1,
        Answer_Option_2 = 2,
        Answer_Option_3 = 3,
        Answer_Option_4 = 4,
        Answer_Option_5 = 5,
        Answer_Option_6 = 6,
        Answer_Option_7 = 7,
        Answer_Option_8 = 8,
        Answer_Option_9 = 9,
        Answer_Option_10 = 10,
    }

    /// <summary>
    /// Values are implicit, 0 to 17 in declaration order, so inserting a member shifts every later
    /// value.
    /// </summary>
    public enum ORSlideType
    {
        OR_QUESTION_SLIDE,
        OR_ATTENDANCE_SLIDE,
        OR_GROUP_MULTIPLE_CHOICE_SLIDE,
        OR_UNLIMITED_RESPONSES_SLIDE,
        OR_GROUP_UNLIMITED_RESPONSES_SLIDE,
        OR_RANKING_SLIDE,
        OR_RANKING_CHART_SLIDE,
        OR_GROUP_RESULTS_SLIDE,
        OR_ACCUMULATED_RESULTS_SLIDE,
        OR_COMPARISON_SLIDE,
        GROUP_LEADERBOARD_SLIDE,
        PARTICIPANT_LEADERBOARD_SLIDE,
        QUICKEST_PARTICIPANT_LEADERBOARD_SLIDE,
        OR_FREE_TEXT_SLIDE,
        OR_SHORT_ANSWER_SLIDE,
        OR_WORD_CLOUD_SLIDE,
        ORPoll,
        Attendance,
    }

    /// <summary>
    /// Numbering starts at 1, so the default 0 names no question type.
    /// </summary>
    public enum QuestionTypeEnum
    {
        MultipleChoice = 1,
        PriorityRanking = 2,
        FreeText = 3,
    }

    public enum ResponseDenominator
    {
        Responses,
        Fixed,
    }
}

namespace Analysis
{
    public interface ILabelSet
    {
        string PrimaryLabel { get; }

        string SecondaryLabel { get; }

        string TertiaryLabel { get; }

        string FooterLabel { get; }
    }
}
