using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Analysis;
using App.Reporting;
using FlexCel.Report;
using LivePolling.Tests.Sessions;
using SelnoNia.Application_Core.XML.Binding;
using Xunit;

namespace LivePolling.Tests.Reports
{
    /// <summary>
    /// The report jobs on report_session.xml: three named participants (Ada, Ben and Cy, voting
    /// weights 1, 2 and 1; Ada and Ben in the group "Team A"), a choice question asked at 13:05
    /// with letter bullets (Ada and Cy chose Paris, worth 2 points; Ben Rome), an anonymous
    /// free-text question ("Good", "good") and a priority ranking that only Cy answered (Plum,
    /// then Apple). The program's scheduler needs a display: the tests run with the Xvfb of
    /// the 004 tests.
    /// </summary>
    [Collection("Presentation004")]
    public class ReportJobTests
    {
        internal static SessionBase OpenSession()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Reports", "report_session.xml");
            return AnalysisMenu.OpenSession(path, new TimeZoneContext(string.Empty, string.Empty, TimeZoneInfo.Utc));
        }

        /// <summary>
        /// Starts a ReportGenerator on the session with the services the program registers and
        /// the given report type, clicks Generate and saves to a file; user is what the user does
        /// in the anonymous-answers dialog. Gives the cells written, or null when nothing was.
        /// </summary>
        private static Dictionary<string, List<string[]>> Generate(ORSession document, bool confirmed, Action<TestAnswersDialog> user, out List<string> messages)
        {
            using (SessionServices services = new SessionServices(null))
            {
                services.Session.Session = document;
                services.Session.Refresh();
                // The application's events are bus topics whose names are hidden strings, which the
                // bus refuses; the application is stood in for.
                ServiceLocator.Register<ISurveyClient>(new KeypadLink.Stand<ISurveyClient>((name, args) => name == "get_IsBusy" ? (object)false : null).Object);
                TestReportPanel panel = new TestReportPanel();
                TestAnswersDialog dialog = new TestAnswersDialog();
                dialog.Window.Shown = delegate { user(dialog); };
                ServiceLocator.Register<IAnswerPanel>(panel);
                ServiceLocator.Register<IScoreView>(dialog);
                string path = Path.Combine(services.Folder, "report.xml");
                services.Invoker.Files.Enqueue(path);
                services.Invoker.Answer = false;
                // A report type as ReportCatalog would give it, were its texts and template not hidden.
                ReportGenerator generator = new ReportGenerator(new List<ResponseMessage> { new ResponseMessage("Report", string.Empty, confirmed, new byte[0], "report") });

                generator.Execute();
                panel.Generate.Press();

                messages = services.Invoker.Messages;
                return File.Exists(path) ? Workbook.Read(path) : null;
            }
        }

        private static ORSession Document()
        {
            return AnalysisMenu.Open<ORSession>(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Reports", "report_session.xml"));
        }

        [Fact]
        public void AReportOfTheOpenSessionHoldsItsQuestionsAnswersCountsAndParticipants()
        {
            List<string> messages;
            Dictionary<string, List<string[]>> sheets = Generate(Document(), false, null, out messages);

            // The only question asked is whether to open the written report (its text is hidden).
            Assert.Equal(new[] { UiStrings.Do_You_Want_To_Open_The_Generated_Report }, messages);
            List<string[]> questions = sheets["otResponses"];
            // Text, time, score range, average score, anonymous, type, number of responses.
            List<string[]> capital = Workbook.Block(questions, "Capital of France?");
            Assert.Equal(new[] { "Capital of France?", "2012-05-01 13:05:00", "0", "2", "1.3333333333333333", "False", "MultipleChoice", "3" }, capital[0].Take(8));
            // Discrimination and difficulty index: Cy (highest total) chose Paris, Ben (lowest) did not.
            Assert.Equal(new[] { "1", "0.5" }, capital[0].Skip(13).Take(2));
            // Answers: text, votes weighted by voting weight, share, bullet; Team A's count and share.
            Assert.Equal(new[] { "Paris", "2", "0.5", "A" }, Workbook.Items(capital, "Answers")[0].Take(4));
            Assert.Equal(new[] { "Team A", "1", "0.5" }, Workbook.Items(capital, "GroupAnswers")[0]);
            // The ranking response counts as a vote, with its time since the poll started in ms.
            string[] ranking = Workbook.Items(Workbook.Block(questions, "Rank the fruit"), "Responses")[0];
            Assert.Equal(new[] { "Plum, Apple", "3,1", "3,1", "", "1" }, ranking.Take(5));
            Assert.Equal("1000", ranking[10]);
            // Anonymous answers are not exported.
            Assert.DoesNotContain(questions, row => row[0] == "Feedback?");

            // One row per participant: ID, total score and the session's maximum, then the answers.
            List<string[]> participants = sheets["Evaluations"].Skip(1).Where(row => row[0] != string.Empty).Take(3).ToList();
            Assert.Equal(new[] { "1:2:7", "2:0:7", "3:6:7" }, participants.Select(row => row[2] + ":" + row[6] + ":" + row[7]));
            Assert.Equal(new[] { "Paris", "Plum, Apple" }, Workbook.Items(Workbook.Block(sheets["Evaluations"], "3", 2), "Responses").Select(row => row[0]));
        }

        [Fact]
        public void ASessionWithoutQuestionsIsRefused()
        {
            ORSession empty = new ORSession();
            SessionMerger.ResetSession(empty);
            List<string> messages;

            Assert.Null(Generate(empty, false, null, out messages));
            Assert.Single(messages);
        }

        [Fact]
        public void TheAnonymousAnswersAreExportedWhenTheUserAsksForThem()
        {
            List<string> messages;
            Dictionary<string, List<string[]>> sheets = Generate(Document(), true, delegate(TestAnswersDialog dialog)
            {
                dialog.Export.IsEnabled3 = true;
                dialog.Continue.Press();
            }, out messages);

            List<string[]> feedback = Workbook.Block(sheets["otResponses"], "Feedback?");
            Assert.Equal(new[] { "GOOD", "2", "1" }, Workbook.Items(feedback, "Answers")[0].Take(3));
            Assert.Equal(new[] { "Good", "good" }, Workbook.Items(feedback, "Responses").Select(row => row[0]));
            // The known participants' responses still match the question they answered.
            Assert.Equal(new[] { "", "", "Plum, Apple" }, Workbook.Items(Workbook.Block(sheets["otResponses"], "Rank the fruit"), "KnownParticipantResponses").Select(row => row[0]));
        }

        [Fact]
        public void TheExporterRendersTheFilledReportAsWorkbookAndPdf()
        {
            FlexCelReport report = new FlexCelReport(true);
            PageExporter.ExportPages(report, OpenSession(), false);

            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, ReportExporter.RenderReport(report, new byte[0], SortDirection.Ascending));
            Dictionary<string, List<string[]>> sheets = Workbook.Read(path);
            File.Delete(path);
            Assert.Equal(new[] { "Charts", "Evaluations", "otResponses", "RelevantDataHeader", "Sheet5" }, sheets.Keys);
            // ReportTableBuilder: the respondent list's headers; ReportBuilder2 (its table name is
            // a hidden string): the respondent group with its two members.
            Assert.Equal(new[] { "Device IDs", "First Name", "Voting Weight" }, sheets["RelevantDataHeader"].Skip(1).Select(row => row[0]));
            Assert.Equal(new[] { "Team A", "False", "2" }, sheets["Sheet5"][1].Take(3));

            string pdf = Encoding.GetEncoding(1252).GetString(ReportExporter.RenderReport(report, new byte[0], SortDirection.Descending));
            Assert.StartsWith("%PDF-1.4", pdf);
            Assert.Contains("(Capital of France? | 2012-05-01 13:05:00 | 0 | 2 | 1.333333333 | False | MultipleChoice | 3 |", pdf);
            Assert.Contains("(Team A | False | 2 |", pdf);
        }

        [Fact]
        public void PropertyColumnsArePaddedToTheHeaderCount()
        {
            PageBlock row = new PageBlock(1, new List<string>(), false, false);

            ResponseTableBuilder.AddPropertyColumns(new[] { "Ada" }, row, false, 4);

            Assert.Equal(new[] { "Ada", "", "", "" }, row.Properties.Select(column => column.Text));
        }
    }
}
