/*
 * Wraps a single SecondaryWorker. Start registers that one instance under both IPrimaryWorker and
 * ISecondaryWorker, so either lookup returns the same object, and Reset and Stop forward to it.
 */
namespace Presentation
{
    public class DualStage : IStage {
        private SecondaryWorker worker;

        public DualStage() {
            worker = new SecondaryWorker();
        }
        public void Start() {
            ServiceLocator.Register((IPrimaryWorker)worker);
            ServiceLocator.Register((ISecondaryWorker)worker);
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
            get { return "0130629"; }
        }
    }
}
