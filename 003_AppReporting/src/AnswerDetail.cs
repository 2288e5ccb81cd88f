namespace App.Reporting
{
    /// <summary>
    /// One respondent group's share of an answer: the group, how many of its members gave the
    /// answer, and that count as a part of the group's members.
    /// </summary>
    public class AnswerDetail
    {
        public AnswerDetail(string group, int count, double percentage)
        {
            Group = group;
            Count = count;
            Percentage = percentage;
        }

        public string Group { get; private set; }

        public int Count { get; private set; }

        public double Percentage { get; private set; }
    }
}
