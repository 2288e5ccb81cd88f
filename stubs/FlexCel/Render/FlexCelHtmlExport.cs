// Stand-in for FlexCel (commercial report engine, not served by any registry): HTML export.
// It writes one HTML file with a heading and a table for each sheet of the workbook, one table
// row per sheet row and one cell per value.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using FlexCel.XlsAdapter;

namespace FlexCel.Render
{
    public class FlexCelHtmlExport
    {
        public XlsFile Workbook { get; set; }

        /// <summary>
        /// When false, Export refuses to replace an existing file.
        /// </summary>
        public bool AllowOverwritingFiles { get; set; }

        /// <summary>
        /// Writes the workbook to the file. The stand-in writes no images or other files beside
        /// it, so htmlPath (the callers pass null) is not used.
        /// </summary>
        public void Export(string fileName, string htmlPath)
        {
            StringBuilder html = new StringBuilder("<!DOCTYPE html>\n<html>\n<head><meta charset=\"utf-8\"><title>")
                .Append(WebUtility.HtmlEncode(Path.GetFileNameWithoutExtension(fileName))).Append("</title></head>\n<body>\n");
            foreach (Sheet sheet in Workbook.Sheets)
            {
                html.Append("<h2>").Append(WebUtility.HtmlEncode(sheet.Name)).Append("</h2>\n<table border=\"1\">\n");
                foreach (List<object> row in sheet.Rows)
                {
                    html.Append("<tr>").Append(string.Concat(row.Select(c => "<td>" + WebUtility.HtmlEncode(XlsFile.CellText(c, "G10")) + "</td>")))
                        .Append("</tr>\n");
                }
                html.Append("</table>\n");
            }
            html.Append("</body>\n</html>\n");
            using (FileStream file = new FileStream(fileName, AllowOverwritingFiles ? FileMode.Create : FileMode.CreateNew))
            {
                byte[] bytes = new UTF8Encoding(false).GetBytes(html.ToString());
                file.Write(bytes, 0, bytes.Length);
            }
        }
    }
}
