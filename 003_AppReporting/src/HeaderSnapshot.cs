namespace App.Reporting
{
    /// <summary>
    /// A place in the respondent grid at one moment: a column (Index) and a row (Page), which a
    /// column selection keeps.
    /// </summary>
    public class HeaderSnapshot
    {
        public HeaderSnapshot(int index, int page)
        {
            Index = index;
            Page = page;
        }

        public int Index { get; private set; }
        public int Page { get; private set; }
    }
}
