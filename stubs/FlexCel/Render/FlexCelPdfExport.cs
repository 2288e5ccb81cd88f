// Stand-in for FlexCel (commercial report engine, not served by any registry): PDF export.
// It writes a minimal PDF 1.4 document in the standard Courier font, landscape A4 pages: each
// sheet of the workbook starts a page with its name, then one text line per row, the cells
// joined by " | " (leading empty cells become an indent). Long lines wrap; the font keeps only
// Latin-1 characters, others print as '?'.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FlexCel.XlsAdapter;

namespace FlexCel.Render
{
    public class FlexCelPdfExport
    {
        private const int LinesPerPage = 50;
        private const int CharsPerLine = 150;

        private Stream output;
        private List<List<string>> pages;

        public FlexCelPdfExport()
        {
            Properties = new PdfProperties();
        }

        public XlsFile Workbook { get; set; }

        /// <summary>
        /// Kept as set; the export writes to the stream it is given and opens no file itself.
        /// </summary>
        public bool AllowOverwritingFiles { get; set; }

        /// <summary>
        /// Kept as set; the stand-in writes every text in the standard Courier font.
        /// </summary>
        public string FallbackFonts { get; set; }

        /// <summary>
        /// Author and creator written into the document information.
        /// </summary>
        public PdfProperties Properties { get; private set; }

        public void BeginExport(Stream outStream)
        {
            output = outStream;
            pages = new List<List<string>>();
        }

        /// <summary>
        /// Adds every sheet of the workbook, each from a new page. The stand-in has no hidden
        /// sheets, bookmarks or page headings, so both arguments are not used.
        /// </summary>
        public void ExportAllVisibleSheets(bool option, string title)
        {
            foreach (Sheet sheet in Workbook.Sheets)
            {
                List<string> lines = new List<string>();
                lines.Add(sheet.Name);
                lines.Add(string.Empty);
                foreach (List<object> row in sheet.Rows)
                {
                    int indent = row.TakeWhile(c => c == null).Count();
                    string line = new string(' ', 4 * indent)
                        + string.Join(" | ", row.Skip(indent).Select(c => XlsFile.CellText(c, "G10")));
                    lines.Add(line.Length > CharsPerLine ? line.Substring(0, CharsPerLine) : line);
                    for (int at = CharsPerLine; at < line.Length; at += CharsPerLine - 8)
                    {
                        lines.Add(new string(' ', 8) + line.Substring(at, Math.Min(CharsPerLine - 8, line.Length - at)));
                    }
                }
                for (int first = 0; first < lines.Count; first += LinesPerPage)
                {
                    pages.Add(lines.Skip(first).Take(LinesPerPage).ToList());
                }
            }
        }

        /// <summary>
        /// Writes the document to the stream given to BeginExport and flushes it; the stream
        /// stays open.
        /// </summary>
        public void EndExport()
        {
            if (pages.Count == 0)
            {
                pages.Add(new List<string>());
            }
            // Objects: 1 catalog, 2 page tree, 3 font, 4 document information, then a page and
            // its content stream for each page.
            List<string> objects = new List<string>();
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            objects.Add("<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, i) => (5 + 2 * i) + " 0 R"))
                + "] /Count " + pages.Count + " >>");
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding /WinAnsiEncoding >>");
            objects.Add("<< /Author " + PdfString(Properties.Author) + " /Creator " + PdfString(Properties.Creator) + " >>");
            for (int i = 0; i < pages.Count; i++)
            {
                StringBuilder content = new StringBuilder("BT /F1 8 Tf 10 TL 36 559 Td\n");
                foreach (string line in pages[i])
                {
                    content.Append(PdfString(line)).Append(" Tj T*\n");
                }
                content.Append("ET\n");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 842 595] /Resources << /Font << /F1 3 0 R >> >> /Contents "
                    + (6 + 2 * i) + " 0 R >>");
                objects.Add("<< /Length " + content.Length + " >>\nstream\n" + content + "endstream");
            }

            MemoryStream document = new MemoryStream();
            List<long> offsets = new List<long>();
            Write(document, "%PDF-1.4\n");
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(document.Length);
                Write(document, (i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            long xref = document.Length;
            Write(document, "xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (long offset in offsets)
            {
                Write(document, offset.ToString("D10") + " 00000 n \n");
            }
            Write(document, "trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R /Info 4 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            document.WriteTo(output);
            output.Flush();
        }

        /// <summary>
        /// A PDF literal string: backslash and parentheses escaped, control characters as spaces.
        /// </summary>
        private static string PdfString(string text)
        {
            StringBuilder result = new StringBuilder("(");
            foreach (char c in text ?? string.Empty)
            {
                if (c == '\\' || c == '(' || c == ')')
                {
                    result.Append('\\');
                }
                result.Append(c < ' ' ? ' ' : c);
            }
            return result.Append(')').ToString();
        }

        /// <summary>
        /// Writes the text one byte a character; a character past Latin-1 becomes '?'.
        /// </summary>
        private static void Write(Stream stream, string text)
        {
            byte[] bytes = text.Select(c => c < 256 ? (byte)c : (byte)'?').ToArray();
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    /// <summary>
    /// The document information of a PDF export.
    /// </summary>
    public class PdfProperties
    {
        public string Author { get; set; }

        public string Creator { get; set; }
    }
}
