using System;
using System.Collections.Generic;
using App.Reporting;
using SelnoNia.Desktop_Core;
using Xunit;

namespace LivePolling.Tests.Platform
{
    public class StartTests
    {
        private class RecordingModule : CacheServiceBase
        {
            private readonly string name;
            private readonly List<string> steps;

            public RecordingModule(string name, List<string> steps)
            {
                this.name = name;
                this.steps = steps;
            }

            public override void Register()
            {
                steps.Add("register " + name);
            }

            public override void Initialize()
            {
                steps.Add("start " + name);
                if (name == "a") throw new InvalidOperationException();
            }
        }

        [Fact]
        public void EveryModuleRegistersBeforeAnyStartsAndAFailingStartStopsNoOther()
        {
            List<string> steps = new List<string>();
            ModuleStarter modules = new ModuleStarter();
            modules.Add(new RecordingModule("a", steps));
            modules.Add(new RecordingModule("b", steps));
            modules.Start();
            Assert.Equal(new[] { "register a", "register b", "start a", "start b" }, steps);
        }
    }
}
