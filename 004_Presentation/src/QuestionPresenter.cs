/*
 * Resolves a quiz session, a question runner and a progress store through the service locator,
 * then keeps a lock flag in step both ways. A change to the setting's lock is pushed to the
 * session's worker, and when the worker raises Unlocked, its current condition is written back to
 * the setting. Initialize must run before LoadQuestion.
 */
namespace Presentation
{
    using System;
    using System.Diagnostics;
    public class QuestionPresenter
    {
        private QuizSession session;
        private IQuestionRunner runner;
        private ProgressStore progressStore;
        public QuestionPresenter() { }
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(QuestionPresenter));
        public void Initialize()
        {
            logger.Debug(@"Loading Application...");
            // attach to events
            this.session = ServiceLocator.Resolve<QuizSession>();
            this.runner = ServiceLocator.Resolve<IQuestionRunner>();
            this.progressStore = ServiceLocator.Resolve<ProgressStore>();
            this.progressStore.Setting.LockChanged += new EventHandler<StateChangedArgs>(delegate(object sender, StateChangedArgs e) { OnSettingLockChanged(sender, e); });
            AttachSessionEvents();
        }
        public void LoadQuestion(SelnoNia.Application_Core.XML.Binding.QuestionDefType questionDef)
        {
            // Only null is rejected. Any other definition goes to the runner unchecked, and before
            // Initialize the runner is still null.
            if (questionDef == null) { throw new ArgumentNullException(@"DEBUG: The persppective to be set cannot be null."); }
            this.runner.ApplyQuestionType(questionDef);
        }
        private void AttachSessionEvents()
        {
            this.session.Worker.Unlocked += new EventHandler(delegate(object sender, System.EventArgs e) { OnSessionUnlocked(sender, e); });
            // The worker starts unlocked each time events are attached. The setting is not updated
            // here, only when Unlocked later fires.
            this.session.Worker.LockCondition = false;
        }
        private void SyncLockFromSession() // when the session's worker unlocks
        {
            logger.Debug(@"Received Thread's lock condition = " + this.session.Worker.LockCondition);
            // Copies whatever the worker reports at the moment Unlocked fires, so the setting
            // follows the worker instead of assuming false.
            this.progressStore.Setting.IsLocked = this.session.Worker.LockCondition;
        }
        private void SyncLockFromSetting(StateChangedArgs args) // when the setting's lock changes
        {
            logger.Debug(@"Received Setting's lock condition = " + args.IsLocked);
            this.session.Worker.LockCondition = args.IsLocked;
        }
        private void OnSettingLockChanged(object sender, StateChangedArgs e)
        {
            this.SyncLockFromSetting(e);
        }
        private void OnSessionUnlocked(object sender, System.EventArgs e)
        {
            this.SyncLockFromSession();
        }
    }

}
