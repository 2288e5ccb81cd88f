using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using App.Reporting;
using SelnoNia.Application_Core.XML.Binding;
using SelnoNia.Desktop_Core;
using SelnoNia.Desktop_Core.UI;

namespace LivePolling.Tests.Sessions
{
    /// <summary>
    /// The services the session jobs resolve, as the start registers them: the test invoker, the
    /// application (ISurveyClient), the current session (IQuestionGroup, ISessionStatus) holding
    /// the given document, and a settings store whose base data folder (the blank key) is a
    /// temporary folder, as a loaded settings file would give it.
    /// </summary>
    internal class SessionServices : IDisposable
    {
        public readonly TestInvoker Invoker = new TestInvoker();
        public readonly StoredSession Session;
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "sessions-" + Guid.NewGuid().ToString("N"));

        public SessionServices(string document)
        {
            Directory.CreateDirectory(Folder);
            SurveyApplication application = new SurveyApplication(SurveyApplication.CurrentPlatform);
            PersistentSettings settings = new PersistentSettings();
            settings.Load(Path.Combine(Folder, "Settings.xml"), new Dictionary<string, string> { { DefaultSettings.DescriptionKey, Folder } });
            Session = new StoredSession(application.Session);
            if (document != null)
            {
                Session.Session = Read(document);
                Session.Refresh();
                Session.IsModified = false;
            }
            ServiceLocator.Register<IInvoker>(Invoker);
            ServiceLocator.Register<IConfigStore>(settings);
            ServiceLocator.Register<IDesktopContext>(application);
            ServiceLocator.Register<ILabelSet>(application);
            ServiceLocator.Register<IRetryScheduler>(new WorkScheduler());
            ServiceLocator.Register<ISurveyClient>(application);
            ServiceLocator.Register<IQuestionGroup>(Session);
            ServiceLocator.Register<ISessionStatus>(Session);
        }

        /// <summary>
        /// A session document beside the tests.
        /// </summary>
        public static ORSession Read(string name)
        {
            using (FileStream stream = File.OpenRead(PathOf(name)))
            {
                return (ORSession)new XmlSerializer(typeof(ORSession)).Deserialize(stream);
            }
        }

        public static string PathOf(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sessions", name);
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
