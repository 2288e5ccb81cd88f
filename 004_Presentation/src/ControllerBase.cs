namespace Presentation
{
    /// <summary>
    /// Base of the presentation part's controllers. The start calls RegisterServices on every
    /// controller before it calls Initialize on any.
    /// </summary>
    public abstract class ControllerBase
    {
        /// <summary>
        /// First phase: put the controller's services into the ServiceLocator.
        /// </summary>
        public abstract void RegisterServices();

        /// <summary>
        /// Second phase: start the controller.
        /// </summary>
        public abstract void Initialize();
    }
}
