using Analysis;
using System.IO;
using SelnoNia.Application_Core.XML.Binding;

namespace App.Reporting
{
    /// <summary>
    /// The program's current session (IQuestionGroup): one session object whose document is
    /// replaced when a stored session is loaded from its folder. It keeps the folder's session file
    /// as the file it saves to.
    /// </summary>
    public class StoredSession : SessionHandler, IQuestionGroup
    {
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
    }
}
