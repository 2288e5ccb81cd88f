/*
 * Loads the primary worker's session question store into a question list presenter, which drives a
 * shared question editor. The constructor links the list to the editor, so RegisterHost can
 * publish the list as IStatusSource before Start runs. Start resolves its services, initializes
 * the editor and then the list, and loads the question holder. It then marks the
 * holder as unmodified. Whenever the client connection raises StateChanged, the holder is loaded
 * again.
 */
namespace Presentation {
    using System;
    using log4net;
    
    public class ExamSessionPresenter :
    IPresentationController, IStageWorker {
        private IExamSummary examSummary;
        
        private QuestionListPresenter questionListPresenter;
        
        private QuestionEditorPresenter2 questionEditorPresenter;
        
        private IPrimaryWorker primaryWorker;
        
        private ClientSession clientSession;
        
        private App.Reporting.IInvoker configurationSource;
        
        public ExamSessionPresenter(){
            // The editor is created first because the list presenter's constructor takes it.
            this.questionEditorPresenter = new QuestionEditorPresenter2();
            this.questionListPresenter = new QuestionListPresenter(this.questionEditorPresenter);
        }
        
        private static readonly ILog Log =
        LogManager.GetLogger(typeof(ExamSessionPresenter));

        public void RegisterHost()
        {
            ServiceLocator.Register<IStatusSource>(
                (IStatusSource)this.questionListPresenter);
        }
        
        public void Start()
        {
            Log.Debug("Logger Context Initialized.");
            this.primaryWorker = ServiceLocator.Resolve<IPrimaryWorker>();
            this.clientSession =
                ServiceLocator.Resolve<ClientSession>();
            ((IConnection)this.clientSession).StateChanged +=
                new EventHandler<ProgressEventArgs>(new Action<object, ProgressEventArgs>(this.OnConnectionDetached).Invoke);
            this.examSummary = ServiceLocator.Resolve<IExamSummary>();
            this.configurationSource = ServiceLocator.Resolve<App.Reporting.IInvoker>();
            // The editor is initialized before the list that uses it.
            this.questionEditorPresenter.Initialize();
            this.questionListPresenter.Initialize();
            this.LoadMainView();
            Log.Debug("Loading a core.");
            SessionQuestionStore store = this.primaryWorker.QuestionStore;
            // The flag is cleared after the load, so a freshly loaded list starts as
            // unmodified.
            store.QuestionHolder.IsModified = false;
        }
        
        public void Stop()
        {
        }
        
        public IActivatable Activatable
        {
            get
            {
                // This is null until Start resolves IExamSummary.
                return this.examSummary;
            }
        }

        public void ShowPresentation()
        {
            Log.Debug("Loading main view mediator.");
        }
        
        public void HidePresentation()
        {
            Log.Debug("Unloading main view mediator.");
        }
        
        private void LoadMainView()
        {
            SessionQuestionStore store = this.primaryWorker.QuestionStore;
            // This reads primaryWorker.QuestionStore on each call, so a reload picks up the
            // store's current question holder.
            this.questionListPresenter.LoadDocument(store.QuestionHolder);
        }
        
        /// <summary>
        /// Ignores the event arguments. Unlike Start, it neither refreshes the list nor clears
        /// IsModified after reloading.
        /// </summary>
        private void OnDetached(ProgressEventArgs e)
        {
                Log.Debug("A de-tackification occurred. Loading main view.");
                this.LoadMainView();
        }
        
        private void OnConnectionDetached(
            object sender,
            ProgressEventArgs e)
        {
            this.OnDetached(e);
        }
    }
}
