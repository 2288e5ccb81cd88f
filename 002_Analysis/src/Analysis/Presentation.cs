using System.Collections.Generic;
using SelnoNia.Application_Core.XML.Binding;

namespace Analysis
{
    /// <summary>
    /// The analysed view of one session: its respondents, categorised answers and per-question
    /// results, kept by a RespondentSynchronizer. It is not a global class, because 004 has a
    /// namespace of that name.
    /// </summary>
    public class Presentation
    {
        private readonly RespondentSynchronizer synchronizer;

        public Presentation(ORSession session)
        {
            synchronizer = new RespondentSynchronizer(session);
        }

        /// <summary>
        /// Analyses the given session again from the start.
        /// </summary>
        public void Refresh(ORSession session)
        {
            synchronizer.Refresh(session);
        }

        /// <summary>
        /// Takes in a respondent that was added to the session's respondent list, giving it the
        /// default answers of the questions already asked.
        /// </summary>
        public void AddRespondent(RespondentType respondent)
        {
            synchronizer.ProcessRespondents(new List<RespondentType> { respondent });
        }

        public ResponseAggregator Aggregator
        {
            get { return synchronizer.Persister; }
        }

        public ORSession Session
        {
            get { return synchronizer.Session; }
        }

        /// <summary>
        /// The session's respondents, named and anonymous, with their answers (the reports' rows).
        /// </summary>
        public RespondentDirectory Respondents
        {
            get { return synchronizer.Respondents; }
        }

        /// <summary>
        /// The categorising questions and the respondent groups, tallied (the reports' breakdowns).
        /// </summary>
        public CategorizationSource Responses
        {
            get { return synchronizer.Responses; }
        }
    }
}
