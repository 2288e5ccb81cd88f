using SelnoNia.Application_Core.XML.Binding;

namespace App.Reporting
{
    /// <summary>
    /// The respondent list columns a participant's own details fill.
    /// </summary>
    public enum RespondentHeaderField
    {
        FirstName,
        LastName,
        UserID
    }

    /// <summary>
    /// Adds a column to the respondent list's headers unless it is there already. Hands on to
    /// 002's RespondentListMerger.EnsureCustomHeader, which names the columns by their header
    /// destinations (Analysis.Options).
    /// </summary>
    public static class RespondentHeaderHelper
    {
        public static void EnsureHeader(RespondentHeaderField field, RespondentHeadersType headers)
        {
            string destination;
            switch (field)
            {
                case RespondentHeaderField.FirstName:
                    destination = Analysis.Options.FirstOption;
                    break;
                case RespondentHeaderField.LastName:
                    destination = Analysis.Options.SecondOption;
                    break;
                default:
                    destination = Analysis.Options.ThirdOption;
                    break;
            }
            Analysis.RespondentListMerger.EnsureCustomHeader(destination, headers);
        }
    }
}
