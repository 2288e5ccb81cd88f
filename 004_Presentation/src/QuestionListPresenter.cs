/*
 * Keeps an on-screen question list and a document's question array in step, with each list node's
 * Tag holding its question object. Initialize must run before LoadDocument, because it fetches the
 * services and the list model that every other method uses. User actions (add, import, paste,
 * delete, reorder) change the list nodes first and then update the document through
 * ValueHolder.Modify. Edits made in the question editor flow back through onQuestionChanged, which
 * finds the node by reference and renames it. StatusChanged is raised after each change that
 * reaches the document.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using SelnoNia.Application_Core.XML.Binding;
using log4net;

namespace Presentation
{
    public class QuestionListPresenter : IStatusSource
    {
		public event EventHandler StatusChanged;

		private ISlideHost mSlideHost;
		private QuestionEditorPresenter2 mQuestionEditor;
		IListCommands mListCommands;
		IClipboardMenu mClipboardMenu;
        IQuestionModel mQuestionList;
        /// <summary>
        /// Document holder assigned by LoadDocument; insert, delete and reorder write to it through
        /// Modify, and the editor receives it with each loaded question.
        /// </summary>
        ContextWrapper<ORQuestionList> mDocument;
        IMenuItem mCopyItem;
        IMenuItem mPasteItem;
        IMenuItem mDeleteItem;
        App.Reporting.IInvoker mDispatcher;
        ClientSession mSession;
        /// <summary>
        /// Both directories start at the session's data directory; only a finished export moves
        /// mExportDirectory, and the import directory never changes after Initialize.
        /// </summary>
        string mImportDirectory;
        string mExportDirectory;

        private static readonly ILog log = LogManager.GetLogger(
          typeof(QuestionListPresenter));
        /// <summary>
        /// Configuration key under which copy stores the selected row indices and paste reads them
        /// back; it holds positions, not questions.
        /// </summary>
        static readonly String selectedIndicesKey = "QuestionListControllerImpl.selectedIndices";
        private bool mEnabled = true;

        /// <summary>
        /// Throws ArgumentNullException when the editor is null, then subscribes to its
        /// QuestionChanged so editor edits can rename the matching list node.
        /// </summary>
        public QuestionListPresenter(QuestionEditorPresenter2 questionEditor)
        {
            if (questionEditor == null)
                throw new ArgumentNullException("view is null");

            mQuestionEditor = questionEditor;
            mQuestionEditor.QuestionChanged += new QuestionEditorPresenter2.QuestionChangedHandler(
                DelegateConverter.Wrap<QuestionDefType>(new Action<QuestionDefType>(onQuestionChanged)).Invoke);
        }

		/// <summary>
		/// Fetches services from ServiceLocator and wires the list, clipboard menu, add button and
		/// context menu to this presenter's handlers. Calling it twice would add the menu items and
		/// handlers a second time.
		/// </summary>
		public void Initialize()
		{
            log.Debug("Initialize");
            mDispatcher = ServiceLocator.Get<App.Reporting.IInvoker>();
            mSession = ServiceLocator.Get<ClientSession>();
            mImportDirectory = mSession.DataDirectory;
            mExportDirectory = mImportDirectory;
            mSlideHost = ServiceLocator.Get<ISlideHost>();
            mListCommands = ServiceLocator.Get<IListCommands>();
            mQuestionList = mListCommands.QuestionList;
            mQuestionList.SelectionChanged += new EventHandler(
                DelegateConverter.Wrap<object, EventArgs>((sender, args) => onQuestionProxySelected(sender, args)).Invoke);
            mClipboardMenu = mQuestionList.CreateClipboardMenu();

            mCopyItem = mClipboardMenu.Items.Add(CommandKind.Copy, new EventHandler(
                DelegateConverter.Wrap<object, EventArgs>((sender, args) => onCopySelection()).Invoke));
            mListCommands.RegisterCopy(mCopyItem, new Action(onCopySelection));

            mPasteItem = mClipboardMenu.Items.Add(CommandKind.Paste, new EventHandler(
                DelegateConverter.Wrap<object, EventArgs>((sender, args) => onPasteSelection()).Invoke));
            mListCommands.RegisterPaste(mPasteItem, new Action(onPasteSelection));

            mDeleteItem = mClipboardMenu.Items.Add(CommandKind.Delete, new EventHandler(
                DelegateConverter.Wrap<object, EventArgs>((sender, args) => deleteQuestions()).Invoke));
            mListCommands.RegisterDelete(mDeleteItem, new Action(deleteQuestions));

            mListCommands.Reordered += new EventHandler(
                DelegateConverter.Wrap<object, EventArgs>((sender, args) => onQuestionsReordered()).Invoke);
            mClipboardMenu.Opening += new EventHandler(
                DelegateConverter.Wrap<object, EventArgs>((sender, args) => onClipboardMenuOpening(sender, args)).Invoke);
            mListCommands.AddButton.Click += new EventHandler(
                DelegateConverter.Wrap<object, EventArgs>((sender, args) => addQuestionAfter()).Invoke);

            IQuestionListMenu menu = mListCommands.Menu;
            menu.ContextMenu.Items.Add(CommandKind.Add_Question_List, new EventHandler(
                DelegateConverter.Wrap<object, EventArgs>((sender, args) => importQuestionList()).Invoke));
            menu.ContextMenu.Items.Add(CommandKind.Save_Question_List, new EventHandler(
                DelegateConverter.Wrap<object, EventArgs>((sender, args) => exportQuestionList()).Invoke));
        }

		/// <summary>
		/// Replaces the list with one node per document question, in document order, and selects
		/// the first node if there is one. A document with no questions leaves the selection empty
		/// but still fires StatusChanged.
		/// </summary>
		public void LoadDocument(ContextWrapper<ORQuestionList> document)
		{
            if (document == null)
                throw new ArgumentNullException("model is nil");

            mQuestionList.Clear();
            mDocument = document;
            ORQuestionList root = document.Value;
            log.Debug("Loading " + root.Questions.Length + " questions");

            QuestionNode firstProxy = null;
            foreach (QuestionDefType question in root.Questions)
            {
                QuestionNode questionProxy = addQuestionProxy(question);
                if (firstProxy == null)
                {
                    firstProxy = questionProxy;
                }
            }
            if (firstProxy != null)
            {
                firstProxy.Selected = true;
            }
            fireStatusChanged();
        }

        /// <summary>
        /// The node's Tag keeps the question object itself; findQuestionProxy, collectQuestions,
        /// paste and delete all depend on it. AddNode places the node at the end of the list.
        /// </summary>
        private QuestionNode addQuestionProxy(QuestionDefType question)
        {
            string title = question.Text;
            QuestionNode questionProxy = mQuestionList.CreateNode(title);
            questionProxy.Tag = question;
            mQuestionList.AddNode(questionProxy);
            return questionProxy;
        }

		private void addQuestionAfter()
		{
            log.Debug("ADDING Q after");
            Refresh();
            fireStatusChanged();
		}

        /// <summary>
        /// Asks the editor for a new question and appends it, selected, to the end of both the list
        /// and the document; it does not fire StatusChanged itself.
        /// </summary>
        public void Refresh()
        {
            QuestionDefType newQuestion = mQuestionEditor.CreateQuestion();
            insertQuestion(newQuestion);
        }

        /// <summary>
        /// The new node becomes the only selected node before the editor refreshes, and the
        /// question is then appended to the end of the document array, so list order and document
        /// order stay the same.
        /// </summary>
        private void insertQuestion(QuestionDefType question)
        {
            QuestionNode questionProxy = addQuestionProxy(question);
            mQuestionList.ClearSelection();
            questionProxy.Selected = true;
            mQuestionEditor.RefreshSelection();
            mDocument.Modify(list => list.Questions = ArrayHelper.Append<QuestionDefType>(question, list.Questions));
        }

        /// <summary>
        /// Each inserted question is selected in turn, so the last one stays selected;
        /// StatusChanged fires once after the whole batch.
        /// </summary>
        private void insertQuestions(ORQuestionList questionList)
        {
            foreach (QuestionDefType question in questionList.Questions)
            {
                insertQuestion(question);
            }
            fireStatusChanged();
        }

        /// <summary>
        /// A null file name means the open dialog was cancelled.
        /// </summary>
        private void importQuestionList()
        {
            log.Debug("Importing question list");
            FileFilter filter = new FileFilter(CommandKind.Question_List, "*.xml");
            string fileName = mDispatcher.Encode(mImportDirectory, filter);
            if (fileName == null)
            {
                log.Debug("No question list chosen for import");
                return;
            }
            try
            {
                log.Debug("Importing question list from " + fileName);
                // The file is read with the session's connection, and the imported questions are
                // appended after the existing ones.
                SessionSerializer reader = new SessionSerializer(((IConnection)mSession).Connection);
                ORQuestionList imported = reader.Read(fileName);
                insertQuestions(imported);
            }
            catch (XmlReadException ex)
            {
                // A file from a newer format version gets a message box; any other read error code
                // is only logged, and exception types other than XmlReadException propagate.
                if (ex.Code == ErrorCode.NewerVersion)
                {
                    mDispatcher.Register(App.Reporting.UiStrings.Question_List_Error_More_Recent_XML_Version, CommandKind.Ixrito_Response_360, null);
                    return;
                }
                log.Error("Could not import question list: " + ex.Code, ex);
            }
        }

        /// <summary>
        /// Writes a new question list, built from the current node order, to the chosen file;
        /// cancelling the dialog writes nothing and keeps the export directory.
        /// </summary>
        private void exportQuestionList()
        {
            log.Debug("Exporting question list");
            FileFilter filter = new FileFilter(CommandKind.Question_List, AppEnvironment.QuestionListFilter);
            string fileName = mDispatcher.Decode(mExportDirectory, filter);
            if (fileName == null)
            {
                log.Debug("No file chosen for export");
                return;
            }
            mExportDirectory = Path.GetDirectoryName(fileName);
            ORQuestionList questionList = createQuestionList();
            log.Debug("Saving question list to " + fileName);
            ArrayHelper.Save(questionList, fileName);
            log.Debug("Saved question list to " + fileName);
        }

		/// <summary>
		/// Copy stores only the selected row positions, so paste copies whatever questions sit at
		/// those positions when it runs.
		/// </summary>
		private void onCopySelection()
		{
            log.Debug("onCopy");
            IList<int> indices = mQuestionList.SelectedIndices;
            if (indices.Count == 0)
                return;

            // Get selected indices string
            string indicesString = SequenceFormatter.Join<int>(indices);

            // Store selected indices
            mDispatcher.Store(selectedIndicesKey, indicesString);
		}

		/// <summary>
		/// Indices are resolved against the current list. For example, if rows 0 and 2 of a
		/// three-row list were copied and row 1 was later deleted, paste copies row 0 and skips
		/// index 2 because the list now has only two rows. A stored value that int.Parse cannot
		/// read throws FormatException.
		/// </summary>
		private void onPasteSelection()
		{
            log.Debug("onPaste");
            string indicesString = mDispatcher.Load(selectedIndicesKey);
            if (indicesString == null)
                return;

            string[] parts = SequenceFormatter.Split(indicesString);
            List<int> indices = parts.Select(part => int.Parse(part)).ToList();
            IList<QuestionNode> questionProxies = mQuestionList.Nodes;
            foreach (int index in indices)
            {
                if (index < 0 || index >= questionProxies.Count)
                    continue;
                QuestionNode questionProxy = questionProxies[index];
                QuestionDefType question = (QuestionDefType)questionProxy.Tag;
                // The clone is inserted rather than the node's own question, and it is appended to
                // the end of the list like any new question.
                QuestionDefType copy = (QuestionDefType)ArrayHelper.Clone(question);
                insertQuestion(copy);
            }
            fireStatusChanged();
		}

        /// <summary>
        /// An empty selection returns without touching the document or firing StatusChanged.
        /// </summary>
        private void deleteQuestions()
        {
            IList<QuestionNode> deletees = mQuestionList.SelectedNodes;
            if (deletees.Count == 0)
                return;

            log.Debug("Deleting " + deletees.Count + " questions");
            // Delete the questions
            mDocument.Modify(list =>
            {
                foreach (QuestionNode questionProxy in deletees)
                {
                    QuestionDefType question = (QuestionDefType)questionProxy.Tag;
                    mQuestionList.RemoveNode(questionProxy);
                    list.Questions = ArrayHelper.Remove<QuestionDefType>(question, list.Questions);
                }
            });
            mQuestionList.ClearSelection();
            fireStatusChanged();
        }

        /// <summary>
        /// Copy and Delete are enabled only when at least one node is selected; Paste keeps its
        /// state, since paste depends on stored indices rather than on the selection.
        /// </summary>
        private void onClipboardMenuOpening(object sender, EventArgs e)
        {
            log.Debug("onClipboardMenuOpening");
            bool hasSelection = mListCommands.QuestionList.SelectedNodes.Count != 0;
            mCopyItem.Enabled = hasSelection;
            mDeleteItem.Enabled = hasSelection;
        }

		private void onQuestionProxySelected(object sender, EventArgs e)
		{
            log.Debug("onQuestionProxySelected");
            showSelectedQuestion();
		}

        /// <summary>
        /// With several nodes selected, the editor shows only the first one. With none selected,
        /// the editor is cleared and its add row is hidden.
        /// </summary>
        private void showSelectedQuestion()
        {
            IList<QuestionNode> selected = mQuestionList.SelectedNodes;
            QuestionNode questionProxy = selected.FirstOrDefault();
            if (questionProxy != null)
            {
                QuestionDefType question = (QuestionDefType)questionProxy.Tag;
                log.Debug("Showing selected question");
                mQuestionEditor.LoadQuestion(question, mDocument);
                mQuestionEditor.ShowAddRow = true;
                return;
            }
            mQuestionEditor.ShowAddRow = false;
            mQuestionEditor.ClearQuestion();
        }

        /// <summary>
        /// Matches the changed question to its node by reference; a question that has no node in
        /// the list is only logged.
        /// </summary>
        private void onQuestionChanged(QuestionDefType question)
        {
            string text = question.Text;
            log.Debug("Question changed: " + text);
            QuestionNode questionProxy = findQuestionProxy(question);
            if (questionProxy != null)
            {
                questionProxy.Text = question.Text;
                fireStatusChanged();
                return;
            }
            log.Debug("No question proxy found for the changed question");
        }

        public void Shutdown()
        {
        }

        /// <summary>
        /// The setter switches the list controls, the menus and the question editor together.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return mEnabled;
            }
            set
            {
                mEnabled = value;
                enableMenuItems(value);
                mQuestionEditor.Enabled = value;
            }
        }

        /// <summary>
        /// Each control is cast to ControlPanelState, so a control of any other type throws
        /// InvalidCastException here.
        /// </summary>
        private void enableMenuItems(bool enabled)
        {
            ((ControlPanelState)mQuestionList).Enabled = enabled;
            ((ControlPanelState)mListCommands.AddButton).Enabled = enabled;
            ((ControlPanelState)mListCommands.Menu).Enabled = enabled;
            mListCommands.Menu.ContextMenu.Items.Enabled = enabled;
        }

        /// <summary>
        /// Builds a new list object, initialized by QuestionListInitializer, whose questions are
        /// the Tags of the current nodes in their on-screen order.
        /// </summary>
        private ORQuestionList createQuestionList()
        {
            ORQuestionList questionList = new ORQuestionList();
            QuestionListInitializer.Initialize(questionList);
            List<QuestionDefType> questions = collectQuestions();
            questionList.Questions = questions.ToArray();
            log.Debug("Created question list");
            return questionList;
        }

        private List<QuestionDefType> collectQuestions()
        {
            List<QuestionDefType> questions = new List<QuestionDefType>();
            IList<QuestionNode> questionProxies = mQuestionList.Nodes;
            log.Debug("Collecting " + questionProxies.Count + " questions");
            foreach (QuestionNode questionProxy in questionProxies)
            {
                QuestionDefType question = (QuestionDefType)questionProxy.Tag;
                questions.Add(question);
            }
            return questions;
        }

        /// <summary>
        /// Uses reference equality on Tag, so it finds only the question object the node holds, not
        /// an equal copy.
        /// </summary>
        private QuestionNode findQuestionProxy(QuestionDefType question)
        {
            IList<QuestionNode> questionProxies = mQuestionList.Nodes;
            foreach (QuestionNode questionProxy in questionProxies)
            {
                if (questionProxy.Tag == question)
                {
                    return questionProxy;
                }
            }
            return null;
        }

        /// <summary>
        /// After the user reorders nodes, the document's array is rebuilt from the node order
        /// inside Modify.
        /// </summary>
        private void onQuestionsReordered()
        {
            log.Debug("onQuestionsReordered");
            mDocument.Modify(applyQuestionOrder);
            fireStatusChanged();
        }

        /// <summary>
        /// The null check skips raising the event when nothing has subscribed.
        /// </summary>
        private void fireStatusChanged()
        {
            if (StatusChanged != null)
            {
                log.Debug("Firing StatusChanged");
                StatusChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Replaces the whole Questions array, so the document afterwards holds exactly the
        /// questions the list nodes hold, in node order.
        /// </summary>
        private void applyQuestionOrder(ORQuestionList questionList)
        {
            List<QuestionDefType> questions = collectQuestions();
            questionList.Questions = questions.ToArray();
        }
    }
}
