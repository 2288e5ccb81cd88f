using System;
using System.Collections.Generic;
using App.Reporting;
using log4net;

namespace SelnoNia.Desktop_Core
{
    /// <summary>
    /// The start's two phases: every module registers its services, then every module starts, in
    /// the order they were added. Each module base has its own pair of phase methods. A step that
    /// throws is logged and the start goes on with the next one.
    /// </summary>
    public class ModuleStarter
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ModuleStarter));
        private readonly List<KeyValuePair<string, Action>> registrations = new List<KeyValuePair<string, Action>>();
        private readonly List<KeyValuePair<string, Action>> starts = new List<KeyValuePair<string, Action>>();

        public void Add(CacheServiceBase module)
        {
            Add(module.GetType().Name, module.Register, module.Initialize);
        }

        public void Add(ModuleBase module)
        {
            Add(module.GetType().Name, module.RegisterComponents, module.Initialize);
        }

        public void Add(Presentation.IStage stage)
        {
            Add(stage.GetType().Name, stage.Register, stage.Initialize);
        }

        public void Add(Presentation.ControllerBase controller)
        {
            Add(controller.GetType().Name, controller.RegisterServices, controller.Initialize);
        }

        /// <summary>
        /// A service without a module base: its register and start steps.
        /// </summary>
        public void Add(string name, Action register, Action start)
        {
            registrations.Add(new KeyValuePair<string, Action>(name, register));
            starts.Add(new KeyValuePair<string, Action>(name, start));
        }

        public void Start()
        {
            Run(registrations, "register");
            Run(starts, "start");
        }

        private static void Run(List<KeyValuePair<string, Action>> steps, string phase)
        {
            foreach (KeyValuePair<string, Action> step in steps)
            {
                try
                {
                    log.Debug(phase + " " + step.Key);
                    step.Value();
                }
                catch (Exception e)
                {
                    log.Error(phase + " " + step.Key + " failed", e);
                }
            }
        }
    }
}
