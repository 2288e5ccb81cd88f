/*
 * Pairs a QuestionPresenter3 with a RemotePadCommandHandler and registers each under one interface
 * on Start.
 */
namespace Presentation
{
    public class CombinedStage : IStage {
        private QuestionPresenter3 presenter;
        private RemotePadCommandHandler commandHandler;

        public CombinedStage() {
            presenter = new QuestionPresenter3();
            commandHandler = new RemotePadCommandHandler();
        }
        public void Start() {
            ServiceLocator.Register((IFirstWorker)presenter);
            ServiceLocator.Register((ISecondWorker)commandHandler);
        }
        public void Reset() {
            presenter.StartPresenting();
            commandHandler.Initialize();
        }
        /// <summary>
        /// Only the presenter's state is reset; the command handler is left as it is and stays
        /// registered.
        /// </summary>
        public void Stop() {
            presenter.ResetState();
        }
        void IStage.Register() { Start(); }
        void IStage.Initialize() { Reset(); }
        public string Name {
            get { return "0130529"; }
        }
    }
}
