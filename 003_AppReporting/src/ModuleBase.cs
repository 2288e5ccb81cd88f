namespace App.Reporting
{
    /// <summary>
    /// Base of the device modules. The start calls RegisterComponents on every module before it
    /// calls Initialize on any.
    /// </summary>
    public abstract class ModuleBase
    {
        /// <summary>
        /// First phase: put the module's components into the ServiceLocator.
        /// </summary>
        public abstract void RegisterComponents();

        /// <summary>
        /// Second phase: start the components.
        /// </summary>
        public abstract void Initialize();
    }
}
