/*
 * Adapts one QuestionPresenter2, created at construction and reused, to the stage interface:
 * Register publishes it as IQuestionRunner, Refresh starts it and Shutdown stops it.
 */
namespace Presentation
{
    public class PlatformServiceAdapter : IStage
    {
        private QuestionPresenter2 presenter;

        public PlatformServiceAdapter()
        {
            presenter = new QuestionPresenter2();
        }

        public void Register()
        {
            ServiceLocator.Register<IQuestionRunner>(presenter);
        }

        public void Refresh()
        {
            presenter.Start();
        }

        public void Shutdown()
        {
            presenter.Stop();
        }

        void IStage.Initialize()
        {
            Refresh();
        }

        public string Caption
        {
            get { return LogMessages.Get(30767); }
        }
    }
}
