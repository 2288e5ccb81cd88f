using System;
using System.Linq;
using FlexCel.XlsAdapter;
using FlexCel.Report;
using FlexCel.Core;
using FlexCel.Render;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using log4net;
using Util.ArgumentChecking;

namespace Analysis
{
	/// <summary>
	/// A utility class for dealing with the FlexCel .NET report generation library.
	/// </summary>
	public static class ReportExporter
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(ReportExporter));

		/// <summary>
		/// Creates a report from the given template.
		/// </summary>
		/// <param name="report">Excel Report.</param>
		/// <param name="report_template">Raw bytes for a report template file, Excel XLS 97+ format</param>
		/// <param name="output_type">Format of the generated report.</param>
		/// <exception cref="ArgumentNullException">Thrown if report, or report_template is null.</exception>
		/// <returns>A byte array with the raw bytes for the generated report</returns>
		public static Byte[] RenderReport(FlexCelReport report, Byte[] report_template
				, SortDirection output_type)
		{
			// Output type picks the format: Ascending returns the filled workbook as XLS bytes,
			// Descending converts it to PDF, and any other value throws.
			if (report == null) 
			{
				throw new ArgumentNullException("report");
			}
			if (report_template == null) 
			{
				throw new ArgumentNullException("report_template");
			}

			Byte[] result = null;

			// The whole rendered report is buffered in memory before it is returned or converted.
			using (MemoryStream output = new MemoryStream()) 
			{
                RunReport(report_template, output, report);

                if (output_type == SortDirection.Ascending) 
				{
					result = output.ToArray();
				} 
				else if (output_type == SortDirection.Descending) 
				{
					// The report run leaves the stream positioned at its end, so it must be
					// rewound before the workbook can be read back for PDF conversion.
					output.Position = 0;
					result = ConvertWorkbook(output, output_type);
				} 
				else
				{
					throw new ArgumentException("Unsupported output type: " + output_type);
				}
			}
			return result;
		}

		/// <summary>
		/// Runs a report on the given template.
		/// </summary>
		/// <param name="report_template">Raw bytes for a report template file, Excel XLS 97+ format</param>
		/// <param name="output_file">
		/// Report will be written to this stream.
		/// </param>
		/// <param name="report">Excel Report.</param>
		/// <exception cref="ArgumentNullException">Thrown if report, report_template 
		/// or output_file is null.</exception>
		public static void RunReport(Byte[] report_template
			, Stream output_file, FlexCelReport report)
		{
			if (report_template == null) 
			{
				throw new ArgumentNullException("report_template");
			}
			if (output_file == null) 
			{
				throw new ArgumentNullException("output_file");
			}
			if (report == null) 
			{
				throw new ArgumentNullException("report");
			}

			// Semi-absolute references are turned on for every report run through this class.
			report.SemiAbsoluteReferences = true;

			// The template stream wraps the caller's byte array directly rather than copying it,
			// and it is not disposed here.
			MemoryStream template = new MemoryStream(report_template);
			
			log.Debug("BEGIN TO RUN REPORT");
			report.Run(template, output_file);
			// Flushing after the run makes sure the generated workbook has reached the output
			// stream before the caller reads or rewinds it.
			output_file.Flush();
			log.Debug("Done RUNNNING REPORT");

		}

		/// <summary>
		/// Writes an excel workbook to a PDF file.
		/// </summary>
		/// <param name="file">excel workbook</param>
		/// <param name="output_to">output stream for a pdf</param>
		/// <exception cref="ArgumentNullException">Thrown if file or output_to is null.</exception>
		public static void ExportPdf(XlsFile file, Stream output_to)
		{
			if (file == null) 
			{
				throw new ArgumentNullException("file");
			}
			if (output_to == null) 
			{
				throw new ArgumentNullException("output_to");
			}

			log.Debug("Start writing results to PDF using FlexCel.");
			FlexCelPdfExport pdfExport = new FlexCelPdfExport();
			pdfExport.Workbook = file;
			pdfExport.AllowOverwritingFiles = true;
			pdfExport.FallbackFonts = "Arial Unicode MS";
			pdfExport.Properties.Author = "Example Vendor";
			pdfExport.Properties.Creator = "Example Vendor";

			// BeginExport, ExportAllVisibleSheets and EndExport must run in this order; only
			// visible sheets are written.
			pdfExport.BeginExport(output_to);
			pdfExport.ExportAllVisibleSheets(false, string.Empty);
			pdfExport.EndExport();
			// This closes the caller's stream. A MemoryStream can still return its bytes through
			// ToArray after being closed, which ConvertWorkbook depends on.
			output_to.Close();
			
			log.Debug("Done writing report to PDF using FlexCel.");
		}

		public static XlsFile LoadWorkbook(Byte[] excel_file)
		{
			if (excel_file == null)
			{
				throw new ArgumentNullException("excel_file");
			}
			
			using (MemoryStream template = new MemoryStream(excel_file))
			{
				// The returned workbook is fully loaded by Open, so it stays usable after the
				// source stream is disposed.
				XlsFile file = new XlsFile(true);
				file.Open(template);
				return file;
			}
		}

		/// <summary>
		/// Applies a format to a cell of our results report.
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown if null XlsFile excel_file or null TFlxFormat given.</exception>
		/// <exception cref="ArgumentException">If index is negative.</exception>
		public static void ApplyFormat(int index, XlsFile excel_file
			, TFlxFormat format)
		{
			if (excel_file == null) 
			{
				throw new ArgumentNullException("excel_file");
			}

			if (index < 0) 
			{
				throw new ArgumentException("Expected index >= 0, found: " + index + ".");
			}
			
			if (excel_file == null) 
			{
				throw new ArgumentNullException("excel_file");
			}
			if (format == null) 
			{
				throw new ArgumentNullException("format");
			}

			// Formats always go to sheet 2, the results sheet, and the active sheet stays changed
			// after this call.
			excel_file.ActiveSheet = 2;
			int formatIndex = excel_file.AddFormat(format);

			// Index 0 maps to row 10, column 9, and each later index moves one row down. For
			// example, index 3 formats row 13, column 9.
			int row = 10 + index;
			int column = 9;

			excel_file.SetCellFormat(row, column, formatIndex);
		}

		/// <summary>
		/// Builds a file name with the extension for the given output type.
		/// </summary>
		/// <exception cref="ArgumentNullException">Name is null.</exception>
		/// <exception cref="ArgumentException">Name is empty string.</exception>
		public static String BuildFileName(String base_name, SortDirection output_type)
		{
			if (base_name == null) 
			{
				throw new ArgumentNullException("base_name");
			}
			if (string.Empty == base_name) 
			{
				throw new ArgumentException("base_name length 0");
			}

			String extension;
			// Keep these extensions in step with the formats RenderReport produces for each output
			// type.
			if (output_type == SortDirection.Ascending) 
			{
				extension = "xls";
			} 
			else if (output_type == SortDirection.Descending) 
			{
				extension = "pdf";
			} 
			else
			{
				throw new ArgumentException("Unsupported output type: " + output_type);
			}

			return base_name + "." + extension;
		}

        private static Byte[] ConvertWorkbook(Stream input, SortDirection output_type)
		{
			// The input is expected to be a workbook that RunReport has just produced, already
			// rewound to its start.
			XlsFile file = new XlsFile(true);
			file.Open(input);
			
			if (output_type == SortDirection.Descending) 
			{
				Byte[] result;
				using (MemoryStream output = new MemoryStream()) 
				{
					ExportPdf(file, output);
					result = output.ToArray();
				}
				return result;
			}
			throw new ArgumentException("Unsupported output type: " + output_type);
		}
	}
}
