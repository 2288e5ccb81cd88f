/*
 * Runs the respondent list screen. The screen's controls and the window close are wired to
 * handlers, and every change to the list goes through TryExecute, which first checks whether any
 * question in the current session is not anonymous. ResolveDependencies must run before Execute,
 * because InitializeView uses the connection manager, the survey client and the dialog service it
 * fills in. InitializeView creates the synchronizer, group manager, exporter and updater that the
 * other methods share. Save, export and import all rebuild a validated RespondentListType from the
 * synchronizer and group manager before they act.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

using log4net;

using Analysis;
using SelnoNia.Application_Core.XML.Binding;
using SelnoNia.Desktop_Core.UI;

namespace App.Reporting
{
    public class RespondentListPresenter : IActionRunner
    {
        #region Fields

        private static readonly ILog LOG = LogManager.GetLogger(typeof(RespondentListPresenter));

        private IConnectionManager connectionManager;
        private RespondentGroupManager groupManager;
        private RespondentSynchronizer synchronizer;
        private RespondentListExporter exporter;
        private RespondentListUpdater updater;
        private IInvoker userDialog;
        private ISurveyClient surveyClient;
        /// <summary>
        /// Set by the cancel handler so that the close handler skips saving, and cleared again each
        /// time the view is initialized.
        /// </summary>
        private bool flagCancelRequested;

        #endregion

        #region Constructors

        public RespondentListPresenter()
        {
        }

        #endregion

        #region Methods: Public

        public void ResolveDependencies()
        {
            userDialog = ServiceLocator.Create2<IInvoker>();
            surveyClient = ServiceLocator.Create2<ISurveyClient>();
            connectionManager = ServiceLocator.Create2<IConnectionManager>();
        }

        /// <summary>
        /// InitializeView has to run first because the synchronizer and group manager used below
        /// are created there. After that, the respondent list of the current session is loaded into
        /// the view along with its groups.
        /// </summary>
        public void Execute()
        {
            InitializeView();

            // Load the view with existing data
            IQuestionGroup questionGroup = ServiceLocator.Create2<IQuestionGroup>();
            SessionBase current = questionGroup.Current;
            ORSession session = ((ContextWrapper<ORSession>)current).Context;
            RespondentListType respondentList = session.RespondentList;
            List<ItemSet> groups = groupManager.LoadGroups(respondentList);
            synchronizer.Load(respondentList, groups, false);

            connectionManager.ActiveDevice.Show();
        }

        #endregion

        #region Methods: Events

        private void InitializeView()
        {
            // The flag is cleared here so that a cancel from an earlier run of the screen does not
            // stop the save this time.
            flagCancelRequested = false;
            connectionManager.Connect(SynchronizeRespondents);

            // Register all events
            Initialize_Events();

            // The returned header container is shared by the synchronizer and the group manager,
            // so both work on the same grid.
            IHeaderContainer headers = connectionManager.Subscribe(OnRowActivated, OnContextMenuOpening, OnRowAdded);
            synchronizer = new RespondentSynchronizer(headers);
            synchronizer.Initialize();

            IResponseSession2 responseSession = connectionManager.CreateSession();
            // The group manager gets this presenter and the group-selection callback, so choosing
            // a group calls back into OnGroupSelectionChanged.
            groupManager = new RespondentGroupManager(this, headers, responseSession,
                new RespondentGroupManager.GroupSelectedHandler(OnGroupSelectionChanged), userDialog);

            exporter = new RespondentListExporter();
            string serverUrl = surveyClient.ServerUrl;
            exporter.Initialize(serverUrl);

            updater = new RespondentListUpdater();
            updater.InitializeSession();
        }

        /// <summary>
        /// Hooks each Changed event on the connection manager's members to one button handler. For
        /// example, Heartbeat goes to cancel and WriteTimeout goes to clear.
        /// </summary>
        private void Initialize_Events()
        {
            connectionManager.Timeout.Changed += OnAddRespondentClicked;
            connectionManager.RetryCount.Changed += OnDeleteRequested;
            connectionManager.BackoffMs.Changed += OnPasteClicked;
            connectionManager.MaxBuffer.Changed += OnRespondentsChanged;
            connectionManager.PingIntervalMs.Changed += OnImportClicked;
            connectionManager.ReadTimeout.Changed += OnExportClicked;
            connectionManager.WriteTimeout.Changed += OnClearClicked;
            connectionManager.Heartbeat.Changed += OnCancelClicked;

            // When the parent form is closing
            connectionManager.ActiveDevice.Closing += OnViewClosing;
        }

        #endregion

        #region Methods: Private

        /// <summary>
        /// Runs only after the close has been allowed, meaning either a cancel was requested or the
        /// save succeeded. It disposes the synchronizer and drops the shared references.
        /// </summary>
        private void Panel_FormClosing()
        {
            synchronizer.Dispose();

            // Null ourselves out
            synchronizer = null;
            groupManager = null;

            LOG.Debug(StringResources.ReadString(126512));
        }

        #endregion

        #region Methods: Event Handlers

        /// <summary>
        /// A non-null group switches the view to filtered mode, marks that group's ids and shows
        /// the group name as the caption. A null group leaves filtered mode, seals the synchronizer
        /// and puts back the default caption.
        /// </summary>
        public void OnGroupSelectionChanged(ItemSet group)
        {
            if (group != null)
            {
                synchronizer.IsFiltered = true;
                synchronizer.MarkAll(group.Ids, true);
                connectionManager.Diagnostics.Caption = group.Name;
                return;
            }

            synchronizer.IsFiltered = false;
            synchronizer.Seal();
            connectionManager.Diagnostics.Caption = UiStrings.Participant_List;
        }

        /// <summary>
        /// Clears the menu and rebuilds it each time it opens. Remove-from-group is offered only
        /// when a group is selected and it holds any of the synchronizer's Ids.
        /// Remove-from-all-groups is offered only when some of the Weights belong to a group.
        /// Remove-from-list is always added.
        /// </summary>
        private void OnContextMenuOpening()
        {
            IEventSource cursor = synchronizer.SecondaryCursor;
            IChannelHost menu = cursor.Source;
            menu.Close();

            ItemSet selectedGroup = groupManager.SelectedGroup;
            AddGroupMenuItems(menu);

            int[] ids = synchronizer.Ids;
            int[] selectedIDs = synchronizer.Weights;

            if (selectedGroup != null)
            {
                bool containsSelection = selectedGroup.ContainsAny(ids);
                IElementBuilder removeFromGroupItem = menu.Subscribe(UiStrings.Remove_From_Group + StringResources.ReadString(36105) + groupManager.SelectedGroup.Name,
                    new EventHandler(OnRemoveFromGroupClicked));
                removeFromGroupItem.IsVisible = containsSelection;
            }

            bool anyGrouped = groupManager.ContainsAnyIds(selectedIDs);
            IElementBuilder removeFromAllGroupsItem = menu.Subscribe(UiStrings.Remove_From_All_Groups,
                new EventHandler(OnRemoveFromAllGroupsClicked));
            removeFromAllGroupsItem.IsVisible = anyGrouped;

            menu.Subscribe(UiStrings.Remove_From_Respondent_List, new EventHandler(OnRemoveFromListClicked));
        }

        private void OnRowActivated(int rowIndex)
        {
            synchronizer.ActivateRow(rowIndex);
        }

        /// <summary>
        /// The parent item is hidden when no groups exist, and it gets one child per group.
        /// menuItem is declared inside the loop, so each anonymous handler captures its own item
        /// rather than the last one.
        /// </summary>
        private void AddGroupMenuItems(IChannelHost menu)
        {
            bool hasGroups = groupManager.Groups.Count > 0;
            string caption = UiStrings.Add_To_Group;
            IElementBuilder addToGroupItem = menu.Subscribe(caption);
            addToGroupItem.IsVisible = hasGroups;

            foreach (ItemSet group in groupManager.Groups)
            {
                IElementBuilder menuItem = addToGroupItem.AddHandler(group.Name);
                menuItem.Changed += delegate(object sender, EventArgs e)
                {
                    OnGroupMenuItemClicked(menuItem);
                };
            }
        }

        public void OnRemoveFromGroupClicked(object sender, EventArgs e)
        {
            TryRemoveFromGroup();
        }

        public void OnRemoveFromAllGroupsClicked(object sender, EventArgs e)
        {
            TryExecute(new Action(RemoveFromAllGroups));
        }

        public void OnRemoveFromListClicked(object sender, EventArgs e)
        {
            TryRemoveFromList();
        }

        /// <summary>
        /// The group is found by the clicked item's caption, which is the group name set in
        /// AddGroupMenuItems. The selected Weights are then passed to the group manager for that
        /// group.
        /// </summary>
        public void OnGroupMenuItemClicked(IElementBuilder menuItem)
        {
            int[] selectedIDs = synchronizer.Weights;
            string groupName = menuItem.Caption;
            ItemSet group = groupManager.GetGroup(groupName);
            groupManager.UpdateGroupIds(selectedIDs, group);
        }

        /// <summary>
        /// Acts as the delete action. It does nothing when Weights is empty. When a group is
        /// selected, it removes the selection from that group only. Otherwise it removes the
        /// selection from the whole list.
        /// </summary>
        public void OnRespondentSelectionChanged()
        {
            int[] selectedIDs = synchronizer.Weights;
            if (selectedIDs.Length == 0)
            {
                return;
            }

            if (groupManager.SelectedGroup != null)
            {
                TryRemoveFromGroup();
                return;
            }

            TryRemoveFromList();
        }

        /// <summary>
        /// Makes sure there are enough rows below the first selected row
        /// for every line of the text that is about to be pasted.
        /// </summary>
        public void SynchronizeRespondents()
        {
            // Growing the grid is skipped while a group filter is active.
            if (synchronizer.IsFiltered)
            {
                LOG.Debug(StringResources.ReadString(126579));
                return;
            }

            int[] offsets = synchronizer.Offsets;
            if (offsets == null || offsets.Length == 0)
            {
                return;
            }

            // Example: the first offset is row 8 and the capacity is 10, so 2 rows are available.
            // Pasted text of 5 lines gives AddRows(3). Text with a trailing newline splits into
            // one more, empty, element.
            int firstRow = offsets[0];
            int capacity = synchronizer.Capacity;
            int availableRows = capacity - firstRow;

            string text = userDialog.Describe();
            int lineCount = text.Split('\n').Count();
            if (availableRows < lineCount)
            {
                AddRows(lineCount - availableRows);
            }

            synchronizer.Rollback();
        }

        /// <summary>
        /// A validation failure is logged and shown to the user, and nothing is exported in that
        /// case.
        /// </summary>
        private void ExportRespondents()
        {
            RespondentListType respondentList = null;
            try
            {
                respondentList = BuildRespondentList();
            }
            catch (AppException e)
            {
                LOG.Error(StringResources.ReadString(126706), e);

                // Show the user an error dialog
                userDialog.Register(e.Detail, UiStrings.Application_Name, null);
                return;
            }

            exporter.TryExport(respondentList);
        }

        /// <summary>
        /// The current grid is built and validated before importing, so an invalid list stops the
        /// import early. The next respondent id is worked out before the merge, and it is passed as
        /// the start id for the imported rows.
        /// </summary>
        private void ImportRespondents()
        {
            RespondentListType respondentList = null;
            try
            {
                respondentList = BuildRespondentList();
            }
            catch (AppException e)
            {
                LOG.Error(StringResources.ReadString(126833), e);

                // Show the user an error dialog
                userDialog.Register(e.Detail, UiStrings.Application_Name, null);
                return;
            }

            int nextRespondentId = GetNextRespondentId();
            List<HeaderBase> headers = HeaderManager.GetSortedHeaders(respondentList.RespondentHeaders);
            RespondentListType importedList = exporter.Import(headers);
            // A null result from Import ends the method and leaves the grid unchanged.
            if (importedList == null)
            {
                return;
            }

            LOG.Debug(StringResources.ReadString(126960));

            IDictionary<int, int> columnDescriptionDict;
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            RespondentListMerger.MergeRespondentLists(importedList, respondentList, nextRespondentId, out columnDescriptionDict);
            stopWatch.Stop();
            LOG.Debug(StringResources.ReadString(127067) + stopWatch.ElapsedMilliseconds + StringResources.ReadString(99271));
            stopWatch.Reset();

            // Groups are reloaded from the merged list, and the synchronizer is then reloaded with
            // the true flag. Each of the two steps is timed in the debug log.
            List<ItemSet> allGroups = groupManager.LoadGroups(respondentList);

            LOG.Debug(StringResources.ReadString(127194));
            stopWatch.Start();
            synchronizer.Load(respondentList, allGroups, true);
            stopWatch.Stop();
            LOG.Debug(StringResources.ReadString(127285) + stopWatch.ElapsedMilliseconds + StringResources.ReadString(99271));
        }

        /// <summary>
        /// Returns false when validation fails. OnViewClosing uses that result to cancel the window
        /// close, so the user can correct the list.
        /// </summary>
        public bool TrySaveRespondentList()
        {
            RespondentListType respondentList = null;
            try
            {
                respondentList = BuildRespondentList();
            }
            catch (AppException e)
            {
                LOG.Error(StringResources.ReadString(127374), e);

                // Show the user an error dialog
                userDialog.Register(e.Detail, UiStrings.Application_Name, null);
                return false;
            }

            updater.SaveRespondentList(respondentList);
            return true;
        }

        private void TryPaste()
        {
            TryExecute(new Action(Paste));
        }

        private void TryAddRespondent()
        {
            TryExecute(new Action(AddRespondent));
        }

        /// <summary>
        /// Each added row goes through TryExecute, so the non-anonymous warning can show once for
        /// each row added.
        /// </summary>
        private void AddRows(int count)
        {
            for (int i = 0; i < count; i++)
            {
                TryAddRespondent();
            }
        }

        private void TryClear()
        {
            TryExecute(new Action(ClearRespondentList));
        }

        /// <summary>
        /// Runs a change to the respondent list.  If the session holds
        /// responses that are not anonymous, the user is warned first.
        /// </summary>
        public bool TryExecute(Action action)
        {
            // The current session is read fresh on every call, so the check always reflects the
            // question group that is active now.
            if (action == null)
            {
                throw new ArgumentNullException(StringResources.ReadString(127548));
            }

            IQuestionGroup questionGroup = ServiceLocator.Create2<IQuestionGroup>();
            SessionBase current = questionGroup.Current;
            ORSession session = ((ContextWrapper<ORSession>)current).Context;

            // The flag becomes true as soon as one question has Anonymous set to false. Only then
            // does the dialog appear.
            bool flagAnonymous = false;
            foreach (QuestionType qt in session.Questions)
            {
                if (!qt.Anonymous)
                {
                    flagAnonymous = true;
                    break;
                }
            }

            // Make sure the are not trying to overwrite non-anonymous responses
            if (flagAnonymous)
            {
                UIDialogResult result = userDialog.ShowDialog(UiStrings.Respondent_List_Unsafe_Change_Warning,
                    UiStrings.Application_Name, null);

                // Yes still requires the session status to report ready. Cancel aborts. Any other
                // result is logged and the action then runs.
                if (UIDialogResult.Yes.Equals(result))
                {
                    LOG.Debug(StringResources.ReadString(127595));

                    ISessionStatus sessionStatus = ServiceLocator.Create2<ISessionStatus>();
                    bool ready = sessionStatus.IsReady();
                    if (!ready)
                    {
                        LOG.Debug(StringResources.ReadString(127895));
                        return false;
                    }
                }
                else if (UIDialogResult.Cancel.Equals(result))
                {
                    LOG.Debug(StringResources.ReadString(128129));
                    return false;
                }
                else
                {
                    LOG.Debug(StringResources.ReadString(128477));
                }
            }

            action();
            return true;
        }

        private void TryRemoveFromList()
        {
            TryExecute(new Action(RemoveFromList));
        }

        private void TryRemoveFromGroup()
        {
            TryExecute(new Action(RemoveFromGroup));
        }

        /// <summary>
        /// The order is metadata, then groups, then headers, then respondents. The respondents are
        /// built with the group manager. The three callers catch a ValidationException raised
        /// during this build and show its message.
        /// </summary>
        private RespondentListType BuildRespondentList()
        {
            RespondentListType respListElement = new RespondentListType();
            RespondentListMerger.ResetList(respListElement);
            // Build the groups
            RespondentGroupType[] localRespondentGroupType = groupManager.ToGroupTypes();
            respListElement.Groups = localRespondentGroupType;
            // Build the headers
            RespondentHeadersType localRespondentHeadersType = synchronizer.BuildHeaders();
            respListElement.RespondentHeaders = localRespondentHeadersType;
            // Build the the entire list
            RespondentType[] localRespondentType = synchronizer.BuildRespondents(groupManager);
            respListElement.Respondents = localRespondentType;

            RespondentListValidator validator = new RespondentListValidator();
            validator.Handle(respListElement);
            return respListElement;
        }

        private void AddRespondentRow(int rowIndex)
        {
            int nextRespondentId = GetNextRespondentId();
            synchronizer.AssignRespondentId(rowIndex, nextRespondentId);
        }

        /// <summary>
        /// Takes the higher of the grid's largest id and the updater's count, plus one. When both
        /// report -1, it returns 1. Examples: local 5 and saved 3 give 6, local -1 and saved 4 give
        /// 5, and equal values of 7 give 8.
        /// </summary>
        private int GetNextRespondentId()
        {
            int localMaxId = synchronizer.GetMaxRespondentId();
            int savedMaxId = updater.GetRespondentCount();

            if (localMaxId == -1 && savedMaxId == -1)
            {
                return 1;
            }
            if (localMaxId > savedMaxId)
            {
                return localMaxId + 1;
            }
            if (savedMaxId > localMaxId)
            {
                return savedMaxId + 1;
            }
            if (localMaxId == savedMaxId)
            {
                return localMaxId + 1;
            }

            string message = StringResources.ReadString(128905);
            LOG.Error(message);
            throw new Exception(message);
        }

        /// <summary>
        /// A row added directly in the grid is always the last one. It is given an id only if it
        /// has none yet. When TryExecute declines, the row is selected instead.
        /// </summary>
        private void OnRowAdded()
        {
            int rowIndex = synchronizer.Count - 1;
            int? respondentId = synchronizer.GetRespondentId(rowIndex);
            if (!respondentId.HasValue)
            {
                if (!TryExecute(() => AddRespondentRow(rowIndex)))
                {
                    synchronizer.Select(rowIndex);
                }
            }
        }

        /// <summary>
        /// A requested cancel skips saving. Otherwise a failed save sets e.Cancel, and the window
        /// stays open with the synchronizer intact.
        /// </summary>
        private void OnViewClosing(object sender, CancelEventArgs e)
        {
            if (flagCancelRequested)
            {
                LOG.Debug(StringResources.ReadString(128976));
            }
            else
            {
                LOG.Debug(StringResources.ReadString(129200));
                if (!TrySaveRespondentList())
                {
                    LOG.Debug(StringResources.ReadString(129464));
                    e.Cancel = true;
                    return;
                }
                LOG.Debug(StringResources.ReadString(129708));
            }

            Panel_FormClosing();
        }

        private void OnAddRespondentClicked(object sender, EventArgs e)
        {
            TryAddRespondent();
        }

        private void OnDeleteRequested(object sender, EventArgs e)
        {
            OnRespondentSelectionChanged();
        }

        private void OnPasteClicked(object sender, EventArgs e)
        {
            TryPaste();
        }

        /// <summary>
        /// Closing the window here goes through OnViewClosing, so the list is saved unless a cancel
        /// was requested earlier.
        /// </summary>
        public void OnRespondentsChanged(object sender, EventArgs e)
        {
            connectionManager.ActiveDevice.Close();
        }

        private void OnImportClicked(object sender, EventArgs e)
        {
            ImportRespondents();
        }

        private void OnExportClicked(object sender, EventArgs e)
        {
            ExportRespondents();
        }

        private void OnClearClicked(object sender, EventArgs e)
        {
            TryClear();
        }

        /// <summary>
        /// The flag must be set before Close, because OnViewClosing reads it while the window is
        /// closing.
        /// </summary>
        private void OnCancelClicked(object sender, EventArgs e)
        {
            flagCancelRequested = true;
            connectionManager.ActiveDevice.Close();
        }

        /// <summary>
        /// Runs only after the user confirms. After the ids are passed to the group manager, the
        /// selected group's ids are marked again so that the filtered view updates.
        /// </summary>
        private void RemoveFromAllGroups()
        {
            if (!userDialog.Contains(UiStrings.Remove_Respondents_From_All_Groups_Confirmation,
                UiStrings.Application_Name, null))
            {
                return;
            }

            // Get all selected respondents
            int[] selectedIDs = synchronizer.Weights;
            groupManager.SetRespondentIds(selectedIDs);

            ItemSet selectedGroup = groupManager.SelectedGroup;
            if (selectedGroup != null)
            {
                synchronizer.MarkAll(selectedGroup.Ids, true);
            }
        }

        private void Paste()
        {
            synchronizer.Paste();
        }

        private void AddRespondent()
        {
            int rowIndex = synchronizer.AddRow();
            AddRespondentRow(rowIndex);
        }

        /// <summary>
        /// Nothing changes unless the user confirms. Groups are cleared first, and then an empty
        /// list with defaults and no groups is loaded into the grid.
        /// </summary>
        private void ClearRespondentList()
        {
            // Make sure they confirm the deletion
            if (userDialog.Contains(UiStrings.Clear_RespondentList_Confirmation, UiStrings.Application_Name, null))
            {
                groupManager.ClearGroups();

                RespondentListType respListElement = new RespondentListType();
                RespondentListMerger.Initialize(respListElement);
                List<ItemSet> groups = new List<ItemSet>();
                synchronizer.Load(respListElement, groups, false);
                LOG.Debug(StringResources.ReadString(129922));
            }
        }

        /// <summary>
        /// The selected Weights are passed to the group manager before Commit applies the deletion
        /// to the grid.
        /// </summary>
        private void RemoveFromList()
        {
            if (!userDialog.Contains(UiStrings.Remove_Respondents_From_RespondentList_Confirmation,
                UiStrings.Application_Name, null))
            {
                return;
            }

            // Get the selected respondent ids
            int[] respondentIDs = synchronizer.Weights;
            groupManager.SetRespondentIds(respondentIDs);

            // Apply the deletion
            synchronizer.Commit();
        }

        /// <summary>
        /// Both callers reach this only when a group is selected: the delete path checks
        /// SelectedGroup, and the menu item is created only when there is one. That is why the
        /// group name can be read before confirming.
        /// </summary>
        private void RemoveFromGroup()
        {
            ItemSet selectedGroup = groupManager.SelectedGroup;
            if (!userDialog.Contains(UiStrings.Remove_Respondents_From_Group_Confirmation + selectedGroup.Name + StringResources.ReadString(70557),
                UiStrings.Application_Name, null))
            {
                return;
            }

            // Get the selected respondent ids
            int[] respondentIDs = synchronizer.Ids;
            selectedGroup.RemoveRange(respondentIDs);
            synchronizer.MarkAll(selectedGroup.Ids, true);
        }

        #endregion
    }
}
