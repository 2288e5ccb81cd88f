using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Analysis;
using App.Reporting;
using SelnoNia.Application_Core.XML.Binding;
using SelnoNia.Desktop_Core.UI;
using Xunit;

namespace LivePolling.Tests.Sessions
{
    /// <summary>
    /// Merge (job 3), XML export and loading a stored session (job 4) through SessionMergeController
    /// with the program's MergeView, SessionXmlExporter and StoredSession.
    /// </summary>
    [Collection("Presentation004")]
    public class SessionFileTests : IDisposable
    {
        private readonly SessionServices services = new SessionServices("session.xml");

        public void Dispose()
        {
            services.Dispose();
        }

        private string Copy(string name)
        {
            string path = Path.Combine(services.Folder, name);
            File.Copy(SessionServices.PathOf("session.xml"), path);
            return path;
        }

        [Fact]
        public void ChosenSessionsKeepOnePrimaryAndTheMergeStopsAtTheBlankSessionExtension()
        {
            MergeView view = new MergeView();
            ServiceLocator.Register<IPageLayout>(view);
            SessionMergeController merge = new SessionMergeController();
            merge.Initialize();
            merge.Refresh();
            string first = Copy("first.xml"), second = Copy("second.xml"), merged = Path.Combine(services.Folder, "merged.xml");
            services.Invoker.Files.Enqueue(first);
            services.Invoker.Files.Enqueue(second);
            services.Invoker.Files.Enqueue(first);
            RespondentListTests.Click(view, "Add session...");
            RespondentListTests.Click(view, "Add session...");
            RespondentListTests.Click(view, "Add session...");
            Assert.Single(services.Invoker.Messages);

            Panel[] lines = view.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Panel>().ToArray();
            Assert.Equal(new[] { "first.xml", "second.xml" }, lines.Select(l => l.Controls.OfType<Label>().Single().Text));
            Assert.Equal(new[] { true, false }, lines.Select(l => l.Controls.OfType<RadioButton>().Single().Checked));
            Button mergeButton = view.Controls.OfType<Button>().Single(b => b.Text == "Merge...");
            Assert.True(mergeButton.Enabled);
            // Removing the primary makes the other one primary; one session cannot be merged.
            RespondentListTests.Click(lines[0], "Remove");
            Assert.True(lines[1].Controls.OfType<RadioButton>().Single().Checked);
            Assert.False(mergeButton.Enabled);

            services.Invoker.Files.Enqueue(first);
            RespondentListTests.Click(view, "Add session...");
            services.Invoker.Files.Enqueue(merged);
            mergeButton.PerformClick();
            Assert.Equal(2, services.Invoker.Messages.Count);
            Assert.False(File.Exists(merged));
            view.Dispose();
        }

        [Fact]
        public void PreparedSessionsMergedByQuestionBecomeTheCurrentSessionInANewFile()
        {
            ORSession primary = SessionServices.Read("session.xml");
            ORSession other = SessionServices.Read("session.xml");
            QuestionType asked = other.Questions[0];
            asked.Anonymous = false;
            asked.Responses.Response = new[] { Response("#00000A", 1), Response("#00000F", 9) };
            asked.Responses.Quantity = 2;
            List<ORSession> sessions = new List<ORSession> { other };

            Assert.Equal(1, SessionMerger.PrepareResponses(sessions));
            Assert.Equal(0, SessionMerger.PrepareQuestions(sessions));
            Assert.Equal(1, asked.Responses.Quantity);
            SessionMerger.MergeSession(sessions, primary);
            string merged = Path.Combine(services.Folder, "merged.xml");

            Assert.True(services.Session.TryUpdateSession(merged, primary, "primary.xml"));
            Assert.Same(primary, services.Session.Document);
            Assert.Equal(merged, services.Session.FilePath);
            Assert.True(services.Session.IsSynced());
            Assert.True(File.Exists(merged));
            ORSession invalid = SessionServices.Read("session.xml");
            invalid.Questions[0].PPAnswerBulletStyle = null;
            Assert.False(services.Session.TryUpdateSession(Path.Combine(services.Folder, "invalid.xml"), invalid, "x"));
            Assert.Same(primary, services.Session.Document);
        }

        private static ResponseType Response(string device, int respondent)
        {
            ResponseType response = ResponseHelper.CreateResponse(device, 634714200500000000);
            ResponseHelper.AddPart(ResponseHelper.CreateIntPart(1, 634714200500000000), response);
            response.RespondentID = respondent;
            response.RespondentIDSpecified = true;
            return response;
        }

        [Fact]
        public void TheCurrentSessionIsExportedAsXmlAndAFailedWriteIsReported()
        {
            SessionXmlExporter exporter = new SessionXmlExporter();
            exporter.Initialize();
            string file = Path.Combine(services.Folder, "export.xml");
            services.Invoker.Files.Enqueue(file);
            exporter.Refresh();
            using (FileStream stream = File.OpenRead(file))
            {
                ORSession written = (ORSession)new XmlSerializer(typeof(ORSession)).Deserialize(stream);
                Assert.Equal(new[] { "Which colour?", "Which day?" }, written.Questions.Select(q => q.Text));
            }

            string missing = Path.Combine(services.Folder, "no folder", "export.xml");
            services.Invoker.Files.Enqueue(missing);
            exporter.Refresh();
            Assert.Equal(missing, services.Invoker.Messages.Single());
        }

        [Fact]
        public void AStoredSessionIsLoadedFromItsFolderAsFarAsTheBlankFileNameLets()
        {
            // The session file's name in its folder is a hidden string: it reads blank, so no
            // folder holds the file and the session is reset, to be saved in that folder.
            services.Session.Load(services.Folder);
            Assert.Empty(services.Session.Document.Questions);
            Assert.Empty(services.Session.Document.RespondentList.Respondents);
            Assert.Equal(services.Folder + Path.DirectorySeparatorChar, services.Session.FilePath);
        }
    }
}
