/*
 * Wraps one ExamSessionPresenter as a stage. Start only publishes it to ServiceLocator and calls
 * RegisterHost, while Reset is what calls the worker's Start, and Stop forwards to the worker.
 */
namespace Presentation
{
    public class PrimaryStage : IStage {
        private IStageWorker worker;

        public PrimaryStage() {
            worker = new ExamSessionPresenter();
        }
        public void Start() {
            ServiceLocator.Register(worker);
            worker.RegisterHost();
        }
        public void Reset() {
            worker.Start();
        }
        public void Stop() {
            worker.Stop();
        }
        void IStage.Register() { Start(); }
        void IStage.Initialize() { Reset(); }
        public string Name {
            get { return "0130829"; }
        }
    }
}
