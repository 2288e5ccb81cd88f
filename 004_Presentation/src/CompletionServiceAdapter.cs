/*
 * Adapts one ChartPresenter, created at construction and reused, to the stage interface: Register
 * publishes it as IChartController, Refresh initializes it and Shutdown stops it.
 */
namespace Presentation
{
    public class CompletionServiceAdapter : IStage
    {
        private ChartPresenter presenter;

        public CompletionServiceAdapter()
        {
            presenter = new ChartPresenter();
        }

        public void Register()
        {
            ServiceLocator.Register<IChartController>(presenter);
        }

        public void Refresh()
        {
            presenter.Initialize();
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
            get { return LogMessages.Get(30929); }
        }
    }
}
