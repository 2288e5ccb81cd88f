/*
 * Keeps a training session together with its question list, both read from separate entries of one
 * packaged file. The constructor that takes a path loads the session entry first and then the
 * questions entry, parsing each from a memory stream with a SessionSerializer, and then records
 * the path. The default constructor starts with an empty, initialized question list and no path.
 * IsDirty combines the modification flags of the session and the question holder. Initialize
 * writes both parts to a package, stores the path, clears both flags and then makes a backup whose
 * failure is only logged.
 */
using System;
using System.IO;
using log4net;
using SelnoNia.Application_Core.XML.Binding;
using SelnoNia.Application_Core.Exception;

namespace Presentation
{
    public class SessionQuestionStore : Analysis.SessionBase, SessionHandle
    {

        #region Attributes

        private static readonly ILog log = LogManager.GetLogger(typeof(SessionQuestionStore));

        /// <summary>
        /// Built once per type from the session file extension, and passed to the backup service
        /// together with that extension.
        /// </summary>
        private static string PREVIEW_BACKEND_URI_VALUE = "/backend/application/question/preview" + AppEnvironment.SessionFileExtension;

        /// <summary>
        /// Holds the question list with its own modification flag, which IsDirty reads and
        /// Initialize resets alongside the base session's flag.
        /// </summary>
        private ContextWrapper<ORQuestionList> questionHolder;

        /// <summary>
        /// The package the store was read from or last written to; null until then.
        /// </summary>
        private string filePath;

        #endregion

        #region Constructors
        #region default

        public SessionQuestionStore(App.Reporting.SessionContext platform) : base (platform)
        {

            // instantiate a empty ORQuestion
            ORQuestionList questionList = new ORQuestionList();
            QuestionListInitializer.Initialize(questionList);
            questionHolder = new ContextWrapper<ORQuestionList>();
            questionHolder.Value = questionList;
            // A null path marks a store that has not yet been written to any file.
            this.filePath = null;

            log.Debug("QuestionPreview default initialization. done");
        }

        #endregion

        #region string uriOrId

        public SessionQuestionStore(string uriOrId, App.Reporting.SessionContext platform) : base(platform)
        {

            // check parameter
            if (uriOrId == null)
                throw new ArgumentNullException("uriOrId is null");

            // Only null is rejected here; an empty path goes on to the loaders, which wrap
            // whatever read failure follows in a PreviewException.
            log.Debug("QuestionPreview initialization with backend preview/question/uriOrId=" + uriOrId);

            // read the session and the questions from the file
            LoadSession(uriOrId);
            // The session is loaded before the questions; if either load throws, the constructor
            // fails and filePath is never set.
            LoadQuestions(uriOrId);

            this.filePath = uriOrId;

            log.Debug("QuestionPreview initialization. done " + uriOrId);
        }

        #endregion
        #endregion


        #region methods

        protected void LoadSession(string uriOrId)
        {

            // Every failure leaves this method as a PreviewException, including one raised by
            // OnSessionLoaded: an invalid URI maps to CurrentUriIsNonValidUri and every other
            // error to UnableToGetORFromBackend.
            try
            {

                // read the session entry from the file
                MemoryStream orSessionStream = GetORRequestFromBackend(uriOrId, AppEnvironment.SessionEntryName);

                // make the ORSession from the stream
                SessionSerializer serializer = new SessionSerializer(this.context);
                ORSession orSession = serializer.ReadSession(orSessionStream);

                base.Value = orSession;
                // The session value is assigned before OnSessionLoaded runs, so handlers already
                // see the new session.
                base.OnSessionLoaded();

            }
            catch (XmlReadException xmlReadException)
            {
                if (xmlReadException.Code == ErrorCode.NonValidUri)
                    throw new PreviewException(PreviewError.CurrentUriIsNonValidUri, "this.uri='" + uriOrId + "'", xmlReadException);

                throw new PreviewException(PreviewError.UnableToGetORFromBackend, LogMessages.Get(29364) + xmlReadException.Code, xmlReadException);
            }
            catch (Exception exception)
            { 
               throw new PreviewException(PreviewError.UnableToGetORFromBackend, "uriOrId=" + uriOrId, exception);
            }
        }

        protected void LoadQuestions(string uriOrId)
        {

            try
            {

                // read the questions entry from the file
                MemoryStream orQuestionListStream = GetORRequestFromBackend(uriOrId, AppEnvironment.QuestionsEntryName);

                // make the ORQuestion from the stream
                SessionSerializer serializer = new SessionSerializer(this.context);
                ORQuestionList orQuestionList = serializer.ReadQuestionList(orQuestionListStream);

                // A new holder replaces the old one, so a holder obtained earlier through
                // QuestionHolder keeps pointing to the previous list.
                questionHolder = new ContextWrapper<ORQuestionList>();
                questionHolder.Value = orQuestionList;

            }
            catch (XmlReadException xmlReadException)
            {
                if (xmlReadException.Code == ErrorCode.NonValidUri)
                    throw new PreviewException(PreviewError.CurrentUriIsNonValidUri, LogMessages.Get(29641) + uriOrId + LogMessages.Get(29720), xmlReadException);

                throw new PreviewException(PreviewError.UnableToGetORFromBackend, LogMessages.Get(29924) + xmlReadException.Code, xmlReadException);
            }
            catch (Exception exception)
            { 
               throw new PreviewException(PreviewError.UnableToGetORFromBackend, LogMessages.Get(30019) + uriOrId, exception);
            }
        }

        /// <summary>
        /// read an entry of the file into a memory stream
        /// </summary>
        /// <param name="uriOrId"></param>
        /// <param name="request">the entry to read</param>
        /// <returns></returns>
        private MemoryStream GetORRequestFromBackend(string uriOrId, string request)
        {
            // initialize the memory stream wherein data will be stored
            MemoryStream readMemoryStream = new MemoryStream();

            ZipArchiveWriter.Load(uriOrId, request, readMemoryStream, null, false);

            // Rewinds to the start, because after the entry is copied in the position sits at the
            // end and the serializer would read nothing.
            readMemoryStream.Position = 0;
            return readMemoryStream;
        }

        public bool IsDirty()
        {

            // True when either part changed; for example, an unmodified session with an edited
            // question list still reports true.
            bool isDirty = base.IsModified || questionHolder.IsModified;

            log.Debug(LogMessages.Get(30217) + isDirty + LogMessages.Get(30272) + base.IsModified + LogMessages.Get(30311) + questionHolder.IsModified);

            return isDirty;
        }

        /// <summary>
        /// write the session and the questions to the file and keep its path
        /// </summary>
        /// <param name="uriOrId"></param>
        public void Initialize(string uriOrId)
        {
            // check parameter
            if (uriOrId == null)
                throw new ArgumentNullException("uriOrId is null");

            if (uriOrId == string.Empty)
                throw new ArgumentException("uriOrId is empty");

            // this operation could throw an exception and stop the set, it's on purpose
            QuestionPackageWriter.WritePackage(base.Value, questionHolder.Value, uriOrId);

            // Reached only when the write succeeded, so a failed write leaves the previous path
            // and both dirty flags untouched.
            this.filePath = uriOrId;
            log.Debug("Preview uriOrId set: " + this.filePath);

            // the written file now holds the current content
            base.IsModified = false;
            questionHolder.IsModified = false;

            // The backup runs last and cannot undo the save; its failures are caught and logged in
            // BackupFile.
            BackupFile(uriOrId);
        }

        private void BackupFile(string uriOrId)
        {
            try
            {
                // Services are resolved on every call, so a failed resolve is caught and logged
                // like any other backup error.
                App.Reporting.IFileExporter fileBackup = ServiceLocator.Resolve<App.Reporting.IFileExporter>();
                ClientSession clientSession = ServiceLocator.Resolve<ClientSession>();
                string configFilePath = clientSession.ConfigFilePath;
                fileBackup.SaveToFile(new FileInfo(uriOrId), configFilePath, PREVIEW_BACKEND_URI_VALUE, AppEnvironment.SessionFileExtension);
            }
            catch (Exception exception)
            {
                log.Error(LogMessages.Get(30405), exception);
            }
        }

        #endregion

        #region Accessors

        public ResponseStore Repository
        {
            get
            {
                return new ResponseStore(this);
            }
        }

        public ORQuestionList Questions
        {
            get
            {
                return questionHolder.Value;
            }
        }

        /// <summary>
        /// Exposes the holder itself so callers can reach its IsModified flag; note that
        /// LoadQuestions replaces the holder rather than updating it.
        /// </summary>
        public ContextWrapper<ORQuestionList> QuestionHolder
        {
            get
            {
                return questionHolder;
            }
        }

        #endregion
    }
}
