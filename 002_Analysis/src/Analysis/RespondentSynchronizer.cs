/*
 * Builds and holds one session's three analysis services: a respondent directory, a categorisation
 * source built on that directory, and a response aggregator built on both. The constructor creates
 * them in that dependency order from a non-null session and logs how long it took. Refresh later
 * points the same three instances at a new session instead of recreating them, so references
 * obtained from the properties stay valid across a session change. ProcessRespondents resolves
 * respondent types to respondents through the directory and passes the whole batch to the
 * aggregator in one call.
 */
namespace Analysis
{
    using SelnoNia.Application_Core.XML.Binding;
    using log4net;
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Creates and keeps the respondent directory, categorization source and response aggregator of a session.
    /// </summary>
    public class RespondentSynchronizer
    {
        #region Constants and Fields

        /// <summary>
        /// The logger.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(RespondentSynchronizer));

        /// <summary>
        /// The categorization source.
        /// </summary>
        private CategorizationSource categorySource;

        /// <summary>
        /// The respondent directory.
        /// </summary>
        private RespondentDirectory respondentDirectory;

        /// <summary>
        /// The OR session.
        /// </summary>
        private ORSession session;

        /// <summary>
        /// The response aggregator.
        /// </summary>
        private ResponseAggregator responseAggregator;

        #endregion Constants and Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RespondentSynchronizer" /> class.
        /// Constructor which saves the session and creates the respondent directory, categorization source and response aggregator.
        /// </summary>
        /// <param name="session">
        /// The OR session.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Occurs when session is null.
        /// </exception>
        public RespondentSynchronizer(ORSession session)
        {
            // Rejected up front, before any service is built with it.
            if (session == null)
            {
               throw new ArgumentNullException("session");
            }

            this.session = session;

            // Let us start the logging and time the total duration of the set up.
            log.Debug("Application_Core.Factory.ServiceFactory: Starting service factory construction.");
            // Times only the three constructions below, for the debug message that follows them.
            Stopwatch myStop = new Stopwatch();
            myStop.Start();

            // We inject the session into the constructors, and then we inject the resulting
            // instances into the next constructors as needed.

            // Create the respondent directory instance.
            this.respondentDirectory = new RespondentDirectory(session);
            // Order matters here: the categorisation source takes the directory already created,
            // and the aggregator takes both, so these lines cannot be reordered.
            this.categorySource = new CategorizationSource(session, this.respondentDirectory);
            this.responseAggregator = new ResponseAggregator(session, this.respondentDirectory, this.categorySource);

            // Stop the stopwatch and print the elapsed time.
            myStop.Stop();
            log.Debug("Application_Core.Factory.ServiceFactory: Done starting up service factory; duration=" + myStop.ElapsedMilliseconds + "ms.");            
        }

        #endregion Constructors and Destructors

        #region Public Properties

        /// <summary>
        /// Gets the response aggregator.
        /// </summary>
        public ResponseAggregator Persister
        {
            // Always the aggregator created in the constructor; Refresh reinitialises it in place
            // and never replaces it, so callers may keep the reference.
            get
            {
                return this.responseAggregator;
            }
        }

        /// <summary>
        /// Gets the respondent directory.
        /// </summary>
        public RespondentDirectory Respondents
        {
            get
            {
                return this.respondentDirectory;
            }
        }

        /// <summary>
        /// Gets the categorization source.
        /// </summary>
        public CategorizationSource Responses
        {
            get
            {
                return this.categorySource;
            }
        }

        /// <summary>
        /// Gets the session associated with the synchronizer.
        /// </summary>
        public ORSession Session
        {
            get
            {
                return this.session;
            }
        }

        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        /// Gets the respondent.
        /// </summary>
        /// <param name="definition">
        /// The respondent type definition.
        /// </param>
        /// <returns>
        /// Returns the <see cref="Respondent" /> for the given respondent type definition.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Occurs when the definition is null.
        /// </exception>
        public Respondent GetRespondent(RespondentType definition)
        {
            if (definition == null)
            {
                throw new ArgumentNullException("definition");
            }

            // Looks up by the whole type definition, whereas ProcessRespondents looks up by each
            // type's ID.
            Respondent result = this.respondentDirectory.GetRespondent(definition);
            return result;
        }

        /// <summary>
        /// Looks up the respondents of the given respondent types and hands them to the response aggregator.
        /// </summary>
        /// <param name="respondentTypes">
        /// A collection of respondent types for which we should load the respective respondents.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Occurs when respondentTypes is null.
        /// </exception>
        public void ProcessRespondents(System.Collections.Generic.IList<RespondentType> respondentTypes)
        {
            // Only the list itself is checked; a null entry in it fails with a
            // NullReferenceException when its ID is read in the loop.
            if (respondentTypes == null)
            {
                throw new ArgumentNullException("respondentTypes");
            }

            log.Debug("Application_Core.Factory.ServiceFactory: Update services, length=" + respondentTypes.Count + ".");            
            // One result per input type, in input order: types with IDs 3 and 7 give a two-item
            // list, and a type listed twice contributes its respondent twice. An empty input list
            // still reaches the aggregator as an empty batch.
            var respondents = new System.Collections.Generic.List<Respondent>();
            foreach (var respondentType in respondentTypes)
            {
                int id = respondentType.ID;
                Respondent respondent = this.respondentDirectory.GetRespondentById(id);
                respondents.Add(respondent);
            }

            // Hand the respondents to the aggregator.
            this.responseAggregator.AddResponses(respondents);
        }

        /// <summary>
        /// Saves the given session and reinitializes the respondent directory, categorization source and response aggregator with it.
        /// </summary>
        /// <param name="session">
        /// The OR session.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Occurs when session is null.
        /// </exception>
        public void Refresh(ORSession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            // The new session is stored before the services are reinitialised, so if one of the
            // Initialize calls throws, Session already reports the new session while the services
            // after the failing one still hold the old one.
            this.session = session;
            Stopwatch myStop = new Stopwatch();
            log.Debug("Application_Core.Factory.ServiceFactory: Starting refresh.");
            myStop.Start();

            // Reinitialised in the same order the constructor built them: directory first, then
            // categorisation source, then aggregator.
            this.respondentDirectory.Initialize(session);
            this.categorySource.Initialize(session);
            this.responseAggregator.Initialize(session);

            // Stop the stopwatch and print the elapsed time.
            myStop.Stop();
            log.Debug("Application_Core.Factory.ServiceFactory: Done refreshing; duration=" + myStop.ElapsedMilliseconds + "ms.");
        }

        #endregion Public Methods and Operators
    }
}
