/*
 * Keeps one detail panel at a time shown beside the slide host, picking from four entries keyed by
 * remote pad command. Each entry pairs a controller with one of the slide host's option
 * checkboxes. Start resolves the hosts, builds the entries, hooks slide navigation and shows the
 * result-window entry. It must run before anything else, because it sets slideHost and fills the
 * map. After that a selection arrives from ExecuteCommand or from a checkbox click, and both paths
 * end in ShowEntry, which swaps currentEntry and attaches the new controller. Slide navigation is
 * only passed on to quizHost.NotifyNavigation.
 */
namespace Presentation {
    using System;
    using System.Collections.Generic;
    using log4net;
    
    public class MainDetailsPresenter :
    ICustomCommandHandler
    {
        private ISlideHost slideHost;
        
        private IQuizHost quizHost;
        
        /// <summary>
        /// Stays null until Start's first ShowEntry call, and after that it always refers to one of
        /// the values in entries.
        /// </summary>
        private MainDetailsPresenter.DetailsEntry currentEntry;
        
        /// <summary>
        /// Holds one entry per command. ShowEntry reads it with the indexer, so a command with no
        /// entry throws KeyNotFoundException.
        /// </summary>
        private IDictionary<RemotePadCommand,
        MainDetailsPresenter.DetailsEntry>
        entries = new Dictionary<RemotePadCommand,
        MainDetailsPresenter.DetailsEntry>();
        
        private static readonly ILog Log =
        LogManager.GetLogger(typeof(MainDetailsPresenter));
        
        public void Start()
        {
            Log.Debug("Logger Context Initialized.");
            this.slideHost =
                ServiceLocator.Resolve<ISlideHost>();
            this.quizHost =
                ServiceLocator.Resolve<IQuizHost>();
            // Runs after slideHost is resolved, because each entry takes one of its option
            // checkboxes.
            this.CreateEntries();
            this.slideHost.SlideInfo.Navigated +=
                new EventHandler(new Action<object, EventArgs>(this.OnNavigated).Invoke);
            // PresenterOption is the checkbox of the ToggleResultWindow entry that is shown next.
            slideHost.PresenterOption.Checked = true;
            // removeCurrent is false because nothing is shown yet, and showAddRow is false so
            // startup leaves the chart's add row as it is.
            this.ShowEntry(RemotePadCommand.ToggleResultWindow, false, false);
        }
        
        private void CreateEntries()
        {
            IStageWorker stageWorker =
                ServiceLocator.Resolve<IStageWorker>();
            IResultsView resultsView =
                ServiceLocator.Resolve<IResultsView>();
            IPresentationRemote presentationRemote =
                ServiceLocator.Resolve<IPresentationRemote>();
            IPadEventSink padEventSink =
                ServiceLocator.Resolve<IPadEventSink>();
            // If a resolved service or option is null, the DetailsEntry constructor throws
            // ArgumentNullException, and Start stops before it hooks navigation or shows anything.
            this.entries[RemotePadCommand.ToggleResultWindow] =
                new MainDetailsPresenter.DetailsEntry(RemotePadCommand.ToggleResultWindow,
                stageWorker, this.slideHost.PresenterOption);
            this.entries[RemotePadCommand.ToggleChartValueFormat] =
                new MainDetailsPresenter.DetailsEntry(RemotePadCommand.ToggleChartValueFormat,
                resultsView, this.slideHost.TitleOption);
            this.entries[RemotePadCommand.Reserved3] =
                new MainDetailsPresenter.DetailsEntry(RemotePadCommand.Reserved3,
                presentationRemote, this.slideHost.NotesOption);
            this.entries[RemotePadCommand.Reserved4] =
                new MainDetailsPresenter.DetailsEntry(RemotePadCommand.Reserved4,
                padEventSink, this.slideHost.LabelOption);
            foreach (MainDetailsPresenter.DetailsEntry entry
            in this.entries.Values)
            {
                // The copy gives each lambda its own entry. Under the C# version used with .NET
                // 4.0, every iteration shares one foreach variable, so without the copy every
                // handler would receive the last entry.
                MainDetailsPresenter.DetailsEntry clickedEntry = entry;
                clickedEntry.MainDetailsCheckBox.Clicked +=
                    new EventHandler((sender, e) => this.OnCheckBoxClicked(clickedEntry));
            }
        }
        
        /// <summary>
        /// A remote command always replaces the shown entry and turns on the chart's add row. A
        /// command that has no entry (TogglePresentationWindow) is only logged.
        /// </summary>
        public void ExecuteCommand(RemotePadCommand viewId)
        {
            if (!this.entries.ContainsKey(viewId))
            {
                Log.Debug("No main details entry for " + viewId);
                return;
            }
            this.ShowEntry(viewId, true, true);
        }
        
        private class DetailsEntry
        {
            
            private RemotePadCommand viewId;
            
            private IPresentationController mediator;
            
            private IDetailsCheckBox checkBox;
            
            public DetailsEntry(RemotePadCommand viewId,
            IPresentationController mainDetailsMediator,
            IDetailsCheckBox mainDetailsCheckBox)
            {
                if (mainDetailsMediator == null)
                {
                    throw new ArgumentNullException("mainDetailsMediator");
                }
                if (mainDetailsCheckBox == null)
                {
                    throw new ArgumentNullException("mainDetailsCheckBox");
                }
                this.MainDetailsViewId = viewId;
                this.MainDetailsMediator = mainDetailsMediator;
                this.MainDetailsCheckBox = mainDetailsCheckBox;
            }
            
            public RemotePadCommand MainDetailsViewId
            {
                
                get
                {
                    return this.viewId;
                }
                
                set
                {
                    this.viewId = value;
                }
            }
            
            public IPresentationController MainDetailsMediator
            {
                
                get
                {
                    return this.mediator;
                }
                
                set
                {
                    this.mediator = value;
                }
            }
            
            public IDetailsCheckBox MainDetailsCheckBox
            {
                
                get
                {
                    return this.checkBox;
                }
                
                set
                {
                    this.checkBox = value;
                }
            }
        }
        
        /// <summary>
        /// Clearing a checkbox is ignored, and so is clicking the entry already shown. For a new
        /// entry, the other checkboxes are cleared first, and then ShowEntry hides and detaches the
        /// old controller before showing the new one, without touching the add row.
        /// </summary>
        private void OnCheckBoxClicked(
            MainDetailsPresenter.DetailsEntry entry)
        {
            IDetailsCheckBox checkBox = entry.MainDetailsCheckBox;
            if (!checkBox.Checked)
            {
                return;
            }
            if (entry == this.currentEntry)
            {
                Log.Debug("Selection in the main details mediator has not changed.");
                return;
            }
            foreach (MainDetailsPresenter.DetailsEntry other in this.entries.Values)
            {
                if (other != entry)
                {
                    other.MainDetailsCheckBox.Checked = false;
                }
            }
            this.ShowEntry(entry.MainDetailsViewId, true, false);
        }
        
        private void SendNavigationNotification()
        {
            Log.Debug("Sending navigation event notification.");
            this.quizHost.NotifyNavigation();
        }
        
        /// <summary>
        /// Hides and detaches the old entry when asked, then shows, attaches and binds the new one.
        /// Start is the only caller that passes removeCurrent as false, and at that point
        /// currentEntry is still null.
        /// </summary>
        private void ShowEntry(RemotePadCommand viewId,
        bool removeCurrent,
        bool showAddRow)
        {
            if (removeCurrent)
            {
                if (this.currentEntry != null)
                {
                    Log.Debug("Removing the old core view.");
                    IPresentationController oldMediator = this.currentEntry.MainDetailsMediator;
                    IDetailsCheckBox oldCheckBox = this.currentEntry.MainDetailsCheckBox;
                    oldMediator.HidePresentation();
                    this.slideHost.Detach(oldMediator, oldCheckBox);
                    // The old checkbox is cleared after Detach, so a panel is never left detached
                    // while its option still shows as checked.
                    oldCheckBox.Checked = false;
                }
            }
            this.currentEntry = this.entries[viewId];
            Log.Debug("Adding the core view mediator.");
            IPresentationController mediator = this.currentEntry.MainDetailsMediator;
            IDetailsCheckBox checkBox = this.currentEntry.MainDetailsCheckBox;
            checkBox.Checked = true;
            mediator.ShowPresentation();
            this.slideHost.Attach(mediator, checkBox);
            IActivatable activatable = mediator.Activatable;
            // The slide host binds whatever Activatable the controller returns. For
            // ExamSessionPresenter this is the exam summary, which is null before its Start.
            this.slideHost.Bind(activatable);
            if (showAddRow)
            {
                // This only ever sets ShowAddRow to true. Switching later through a checkbox click
                // leaves it true.
                this.slideHost.ChartView.ShowAddRow = true;
            }
        }
        
        private void OnNavigated(object sender,
        EventArgs e)
        {
            this.SendNavigationNotification();
        }
    }
}
