using System;
using System.IO;
using Analysis;
using SelnoNia.Application_Core.XML.Binding;

namespace App.Reporting
{
    /// <summary>
    /// The program's current session (IQuestionGroup, ISessionStatus): one session object whose
    /// document is replaced when a stored session is loaded from its folder or a merged session
    /// takes its place. It keeps the file it saves to.
    /// </summary>
    public class StoredSession : SessionHandler, IQuestionGroup, ISessionStatus
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(StoredSession));

        public StoredSession(SessionContext context) : base(context)
        {
        }

        public SessionBase Current
        {
            get { return this; }
        }

        /// <summary>
        /// Loads the session stored in the folder, or resets the session when the folder has none;
        /// either way the session is then saved to that folder.
        /// </summary>
        public void Load(string folder)
        {
            LoadSession(folder);
            FilePath = folder + Path.DirectorySeparatorChar + ResourcePaths.LogFolder;
        }

        /// <summary>
        /// The session has a file.
        /// </summary>
        public bool IsOnline()
        {
            return !string.IsNullOrEmpty(FilePath);
        }

        /// <summary>
        /// Nothing is left unsaved.
        /// </summary>
        public bool IsSynced()
        {
            return !IsModified;
        }

        /// <summary>
        /// A change that may not be undone (the respondents of non-anonymous answers) is made only
        /// to a session whose changes are saved.
        /// </summary>
        public bool IsReady()
        {
            return IsSynced();
        }

        /// <summary>
        /// The given session becomes the current one and is saved to the file sessionKey; false
        /// when it is refused (it fails its validation) or cannot be saved.
        /// </summary>
        public bool TryUpdateSession(string sessionKey, ORSession session, string sessionPath)
        {
            try
            {
                Session = session;
                FilePath = sessionKey;
                OnSessionLoaded();
                Save();
                log.Info("Session " + sessionKey + " from " + sessionPath + " is the current session");
                return true;
            }
            catch (Exception e)
            {
                log.Error("Session " + sessionKey + " not taken", e);
                return false;
            }
        }
    }
}
