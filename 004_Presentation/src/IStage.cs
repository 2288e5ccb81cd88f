namespace Presentation
{
    /// <summary>
    /// A stage of the presentation part. The start calls Register on every stage before it calls
    /// Initialize on any.
    /// </summary>
    public interface IStage
    {
        /// <summary>
        /// First phase: put the stage's workers into the ServiceLocator.
        /// </summary>
        void Register();

        /// <summary>
        /// Second phase: start the workers.
        /// </summary>
        void Initialize();
    }
}
