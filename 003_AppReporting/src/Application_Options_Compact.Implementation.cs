/*
 * Wraps a list of ResponseMessage settings in a ReportGenerator, registers that generator with
 * ServiceLocator as an IFinishable in Register, and runs its Execute in Initialize; the
 * constructor rejects a null list.
 */
namespace App.Reporting
{
    using System;
    using System.Collections.Generic;

    public class SessionModule : CacheServiceBase
    {
        private ReportGenerator mvar_Setup;

        public SessionModule(IList<ResponseMessage> Config_Settings)
        {
            if (Config_Settings == null)
            {
                throw new ArgumentNullException(StringResources.ReadString(46707));
            }

            mvar_Setup = new ReportGenerator(Config_Settings);
        }

        private static readonly log4net.ILog mvar_Log = log4net.LogManager.GetLogger(typeof(SessionModule));

        public override void Register()
        {
            // The explicit cast throws InvalidCastException here if the generator does not
            // implement IFinishable.
            ServiceLocator.Add<IFinishable>((IFinishable)mvar_Setup);
        }

        public override void Initialize()
        {
            mvar_Setup.Execute();
        }

        public void Shutdown()
        {
        }

        public string Name
        {
            get
            {
                return StringResources.ReadString(46682);
            }
        }
    }
}
