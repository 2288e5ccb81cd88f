using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using SelnoNia.Application_Core.XML.Binding;

namespace Analysis
{
    /// <summary>
    /// The File menu's jobs on the XML documents: open a session, respondent list or question list
    /// and upgrade it to the current version (PatternCatalog), open a current-version session or
    /// respondent list through its validator, and save each document back.
    /// </summary>
    public class XmlDocumentMenu
    {
        private const string XmlFilter = "XML documents (*.xml)|*.xml|All files (*.*)|*.*";

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(XmlDocumentMenu));

        private readonly IWin32Window owner;
        private readonly TimeZoneContext context = new TimeZoneContext(string.Empty, string.Empty, TimeZoneInfo.Local);
        private readonly ContextWrapper<ORSession> session = new ContextWrapper<ORSession>(new SessionValidator());
        private readonly ContextWrapper<RespondentListType> respondentList = new App.Reporting.RespondentListProvider();
        private readonly ContextWrapper<ORQuestionList> questionList = new ContextWrapper<ORQuestionList>();

        public XmlDocumentMenu(IWin32Window owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Adds one File menu item per job through the main window's AddMenuItem.
        /// </summary>
        public void AddItems(Func<string, string, EventHandler, ToolStripMenuItem> addMenuItem)
        {
            addMenuItem("File", "Open and upgrade session...", delegate { Upgrade(session, PatternCatalog.PrimaryMatcher); });
            addMenuItem("File", "Open and validate session...", delegate { Open(session); });
            addMenuItem("File", "Save session as...", delegate { Save(session); });
            addMenuItem("File", "Open and upgrade respondent list...", delegate { Upgrade(respondentList, PatternCatalog.SecondaryMatcher); });
            addMenuItem("File", "Open and validate respondent list...", delegate { Open(respondentList); });
            addMenuItem("File", "Save respondent list as...", delegate { Save(respondentList); });
            addMenuItem("File", "Open and upgrade question list...", delegate { Upgrade(questionList, PatternCatalog.TertiaryMatcher); });
            addMenuItem("File", "Save question list as...", delegate { Save(questionList); });
        }

        /// <summary>
        /// Reads a document of any known version, upgrades it step by step to the current one and
        /// holds the result, which the wrapper's validator checks.
        /// </summary>
        public static void Upgrade<T>(ContextWrapper<T> document, ChainResolver resolver, string path, TimeZoneContext context) where T : new()
        {
            document.Document = (T)resolver.Resolve(File.ReadAllText(path), context);
        }

        private void Upgrade<T>(ContextWrapper<T> document, ChainResolver resolver) where T : new()
        {
            string path = AskPath(new OpenFileDialog());
            if (path != null)
                Run("Upgraded " + path, delegate { Upgrade(document, resolver, path, context); });
        }

        private void Open<T>(ContextWrapper<T> document) where T : new()
        {
            string path = AskPath(new OpenFileDialog());
            if (path != null)
                Run("Valid: " + path, delegate { document.LoadFromFile(path); });
        }

        private void Save<T>(ContextWrapper<T> document) where T : new()
        {
            string path = AskPath(new SaveFileDialog());
            if (path != null)
                Run("Saved " + path, delegate { document.SaveToFile(path); });
        }

        private string AskPath(FileDialog dialog)
        {
            using (dialog)
            {
                dialog.Filter = XmlFilter;
                return dialog.ShowDialog(owner) == DialogResult.OK ? dialog.FileName : null;
            }
        }

        private void Run(string done, Action job)
        {
            try
            {
                job();
                log.Info(done);
                MessageBox.Show(owner, done, "XML documents");
            }
            catch (Exception ex)
            {
                log.Error(done, ex);
                MessageBox.Show(owner, Describe(ex), "XML documents", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The error and its causes, one per line, with the title a validator gives its errors.
        /// </summary>
        public static string Describe(Exception ex)
        {
            StringBuilder text = new StringBuilder();
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                text.Append(e.GetType().Name).Append(": ").AppendLine(e.Message);
                QuestionListException titled = e as QuestionListException;
                if (titled != null && titled.Detail != e.Message)
                    text.AppendLine(titled.Detail);
            }
            return text.ToString();
        }
    }
}
