using System;
using System.Collections.Generic;
using System.Diagnostics;
using Analysis;
using FlexCel.Report;
using SelnoNia.Application_Core.XML.Binding;
using log4net;

namespace App.Reporting
{
	internal class PageExporter
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(PageExporter));
		public PageExporter()
		{
		}

		/// <summary>
		/// Runs the four export steps in a fixed order against one report: photo shapes, charts,
		/// response tables, then custom shapes, and adds the respondent header and questionnaire
		/// tables. Each step's time and the overall time go to the debug log.
		/// </summary>
		public static void ExportPages(FlexCelReport flexcelReport, SessionBase param, bool detailed)
		{
			if (flexcelReport == null)
			{
				throw new ArgumentNullException("flexcelReport");
			}
			if (param == null)
			{
				throw new ArgumentNullException("param");
			}
			List<CountDistribution> pageRecords = new List<CountDistribution>();
			List<PageBlock> pageBlocks = new List<PageBlock>();
			List<QuestionSummary> questionSummaries = new List<QuestionSummary>();
			List<QuestionAnalysis> pageLinks = new List<QuestionAnalysis>();
			Analysis.Presentation detailType = param.Cache;
			// Throws InvalidCastException when param is not a ContextWrapper<ORSession>, even
			// though the null check passed.
			ORSession session = ((ContextWrapper<ORSession>)param).Session;
			Stopwatch stopwatch = new Stopwatch();
			stopwatch.Start();
			Stopwatch stepStopwatch = new Stopwatch();
			Log.Debug("UpdateImageReport: adding photoshapes");
			stepStopwatch.Start();
			ReportLoader.AddPhotoShapes(flexcelReport, param.Cache, pageLinks);
			stepStopwatch.Stop();
			Log.Debug("UpdateImageReport: add photoshapes " + stepStopwatch.ElapsedMilliseconds + " ms");
			// Reset zeroes the step timer so each logged figure covers only its own step; without
			// it the times would add up across steps.
			stepStopwatch.Reset();
			Log.Debug("UpdateImageReport: adding charts");
			stepStopwatch.Start();
			SessionWriter.AddCharts(flexcelReport, session, pageRecords);
			stepStopwatch.Stop();
			Log.Debug("UpdateImageReport: add charts " + stepStopwatch.ElapsedMilliseconds + " ms");
			stepStopwatch.Reset();
			Log.Debug("UpdateImageReport: adding tables");
			stepStopwatch.Start();
			// pageBlocks and pageLinks are shared with the shape step below, so this call must
			// stay before PopulateReport.
			List<PageBlock> tableBlocks = ResponseTableBuilder.FillResponseTables(flexcelReport, detailType, detailed, pageBlocks, pageLinks);
			stepStopwatch.Stop();
			Log.Debug("UpdateImageReport: add tables " + stepStopwatch.ElapsedMilliseconds + " ms");
			stepStopwatch.Reset();
			Log.Debug("UpdateImageReport: adding custom shapes (arrows, lines, etc.)");
			stepStopwatch.Start();
			ReportBuilder.PopulateReport(flexcelReport, detailType, detailed, pageBlocks, questionSummaries, pageLinks);
			stepStopwatch.Stop();
			Log.Debug("UpdateImageReport: add shapes " + stepStopwatch.ElapsedMilliseconds + " ms");
			// The respondent headers, then a row per answer of each categorising question and per
			// respondent group, complete the report's tables.
			ReportTableBuilder.AddRespondentTable(flexcelReport, session, new List<RequiredText>());
			ReportBuilder2.AddQuestionnaireTables(flexcelReport, detailType, new List<ReportRow>());
			stopwatch.Stop();
			Log.Debug("UpdateImageReport: Overall " + stopwatch.ElapsedMilliseconds + " ms");
		}
	}
}
