using System.IO;
using Analysis;
using SelnoNia.Application_Core.XML.Binding;

namespace App.Reporting
{
    /// <summary>
    /// Reads a session, respondent list or question list of any known version and upgrades it to
    /// the current one through 002's chains (PatternCatalog), in the reader's context.
    /// </summary>
    public class SessionReader
    {
        private readonly TimeZoneContext context;

        public SessionReader(TimeZoneContext context)
        {
            this.context = context;
        }

        public ORSession Read(string path)
        {
            return (ORSession)PatternCatalog.PrimaryMatcher.Resolve(File.ReadAllText(path), context);
        }

        public ORSession ReadSession(Stream stream)
        {
            return (ORSession)PatternCatalog.PrimaryMatcher.Resolve(ReadText(stream), context);
        }

        public RespondentListType ReadRespondentList(string path)
        {
            return (RespondentListType)PatternCatalog.SecondaryMatcher.Resolve(File.ReadAllText(path), context);
        }

        public ORQuestionList ReadQuestionList(Stream stream)
        {
            return (ORQuestionList)PatternCatalog.TertiaryMatcher.Resolve(ReadText(stream), context);
        }

        private static string ReadText(Stream stream)
        {
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
