using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Analysis;
using App.Reporting;
using FlexCel.Report;
using Xunit;

namespace LivePolling.Tests.Reports
{
    /// <summary>
    /// The report jobs on report_session.xml: three named participants (Ada, Ben and Cy, voting
    /// weights 1, 2 and 1; Ada and Ben in the group "Team A"), a choice question asked at 13:05
    /// with letter bullets (Ada and Cy chose Paris, worth 2 points; Ben Rome), an anonymous
    /// free-text question ("Good", "good") and a priority ranking that only Cy answered (Plum,
    /// then Apple).
    /// </summary>
    public class ReportJobTests
    {
        internal static SessionBase OpenSession()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Reports", "report_session.xml");
            return AnalysisMenu.OpenSession(path, new TimeZoneContext(string.Empty, string.Empty, TimeZoneInfo.Utc));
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
