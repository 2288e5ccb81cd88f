/*
 * The interfaces through which this part's presenters reach the program's windows and workers,
 * and the small event argument types they pass. Each is implemented once by the program.
 */
using System;
using System.Collections.Generic;
using SelnoNia.Application_Core.XML.Binding;

namespace Presentation
{
    /// <summary>
    /// The application object as the presenters see it: where the user's data and the settings of
    /// this part are kept.
    /// </summary>
    public interface ClientSession
    {
        string DataDirectory { get; }
        string ConfigFilePath { get; }
    }

    /// <summary>
    /// The client connection's events: the receiver link went (Disconnected) or changed
    /// (ConnectionChanged), a poll started (QuestionReceived), the Response App's status changed
    /// (StatusChanged), a packaged session was opened (StateChanged).
    /// </summary>
    public interface IConnection
    {
        event EventHandler<EventArgs> Disconnected;
        event EventHandler<App.Reporting.ContextEventArgs> QuestionReceived;
        event EventHandler<EventArgs> StatusChanged;
        event EventHandler<EventArgs> ConnectionChanged;
        event EventHandler<ProgressEventArgs> StateChanged;

        /// <summary>
        /// The context the connection reads documents in.
        /// </summary>
        App.Reporting.SessionContext Connection { get; }
    }

    public interface IStorageLocations
    {
        string LocalRoot { get; }
        string RoamingRoot { get; }
    }

    /// <summary>
    /// The session worker: the packaged session and its question list (QuestionStore and Session
    /// are the same store) and the session document it holds (Project).
    /// </summary>
    public interface IPrimaryWorker
    {
        SessionQuestionStore QuestionStore { get; }
        SessionQuestionStore Session { get; }
        ORSession Project { get; }
    }

    public interface ISecondaryWorker
    {
        void Open(string path);
        void Save(string path);
    }

    public interface IFirstWorker
    {
        void ResetState();
    }

    /// <summary>
    /// The remote pad command handler: runs a command by its name and answers the pad's questions
    /// about its buttons.
    /// </summary>
    public interface ISecondWorker
    {
        bool Execute(string commandName);
        bool CanExecute();
        bool IsSessionReady();
        bool CanToggleResult();
        bool CheckWindowState();
        bool IsAvailable();
        bool Reset();
    }

    public interface IStageWorker : IPresentationController
    {
        void RegisterHost();
    }

    public interface IExamSummary : IActivatable { }

    public interface IResultsView : IPresentationController { }

    public interface IPadEventSink : IPresentationController { }

    public interface IPadStateSink { }

    public interface IChartSource { }

    public interface IQuizHost
    {
        void NotifyNavigation();
    }

    public interface IWindowState
    {
        bool IsValidQuestionBankSelected { get; }
        bool IsSessionReady();
        bool CheckWindowState();
    }

    public interface IResourceStrings
    {
        void Reload();
    }

    public interface IChartController
    {
        void ShowLabels(ChartSeries series, string[] labels);
        void ClearLabels();
        void SetSeries(ChartSeries series);
    }

    /// <summary>
    /// A window of this part (the slide host, the results chart, the question page).
    /// </summary>
    public interface IChartView
    {
        void Show();
        void Activate();
        bool TopMost { get; set; }
        bool ShowAddRow { get; set; }
        bool Visible { get; set; }
        bool IsVisible { get; set; }
        event EventHandler<StateChangedArgs> StateChanged;
    }

    public interface IDetailsCheckBox
    {
        bool Checked { get; set; }
        event EventHandler Clicked;
    }

    public interface IRemoteButton { }

    public interface IBoolSwitch { }

    public interface ISlideSource { }

    public interface IMenuItem
    {
        bool Enabled { get; set; }
    }

    public interface IMenuItems
    {
        IMenuItem Add(string text, EventHandler onClick);
        bool Enabled { set; }
    }

    public interface IClipboardMenu
    {
        IMenuItems Items { get; }
        event EventHandler Opening;
    }

    public interface IQuestionListMenu
    {
        IClipboardMenu ContextMenu { get; }
    }

    public interface IQuestionModel
    {
        event EventHandler SelectionChanged;
        IClipboardMenu CreateClipboardMenu();
        void Clear();
        QuestionNode CreateNode(string text);
        void AddNode(QuestionNode node);
        void RemoveNode(QuestionNode node);
        void ClearSelection();
        IList<int> SelectedIndices { get; }
        IList<QuestionNode> SelectedNodes { get; }
        IList<QuestionNode> Nodes { get; }
    }

    public interface IListCommands
    {
        IQuestionModel QuestionList { get; }
        void RegisterCopy(IMenuItem item, Action action);
        void RegisterPaste(IMenuItem item, Action action);
        void RegisterDelete(IMenuItem item, Action action);
        event EventHandler Reordered;
        ButtonControl AddButton { get; }
        IQuestionListMenu Menu { get; }
    }

    public class StateChangedArgs : EventArgs
    {
        public StateChangedArgs(bool isLocked, bool isVisible)
        {
            IsLocked = isLocked;
            IsVisible = isVisible;
        }

        public bool IsLocked { get; private set; }
        public bool IsVisible { get; private set; }
    }

    /// <summary>
    /// A packaged session was opened: the question bank is loaded again.
    /// </summary>
    public class ProgressEventArgs : EventArgs { }

    public class ResultEventArgs : EventArgs { }
}
