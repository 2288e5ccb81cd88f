/*
 * Holds a TargetWorker typed as IPresentationRemote, so Start registers it under that interface;
 * Reset starts it and Stop does nothing.
 */
namespace Presentation {
    public class SingleStage : IStage {
        private IPresentationRemote remote;

        public SingleStage() {
            remote = new TargetWorker();
        }
        public void Start() {
            ServiceLocator.Register(remote);
        }
        public void Reset() {
            remote.Start();
        }
        public void Stop() {	}
        void IStage.Register() { Start(); }
        void IStage.Initialize() { Reset(); }
        public string Name {
            get { return "0130429"; }
        }
    }
}
