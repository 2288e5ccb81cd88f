namespace App.Reporting
{
    /// <summary>
    /// Base of the service modules. The start calls Register on every module before it calls
    /// Initialize on any, so a module can resolve in Initialize what another registered.
    /// </summary>
    public abstract class CacheServiceBase
    {
        /// <summary>
        /// First phase: put the module's services into the ServiceLocator.
        /// </summary>
        public abstract void Register();

        /// <summary>
        /// Second phase: start the services, resolving what they need.
        /// </summary>
        public abstract void Initialize();
    }
}
