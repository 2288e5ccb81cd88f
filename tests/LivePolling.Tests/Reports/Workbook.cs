using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace LivePolling.Tests.Reports
{
    /// <summary>
    /// The cells of a written report (the report engine stand-in's XML spreadsheet), sheet by
    /// sheet: each row as the texts of its cells.
    /// </summary>
    internal static class Workbook
    {
        private static readonly XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";

        public static Dictionary<string, List<string[]>> Read(string path)
        {
            return XDocument.Load(path).Root.Elements(ss + "Worksheet").ToDictionary(
                sheet => (string)sheet.Attribute(ss + "Name"),
                sheet => sheet.Elements(ss + "Table").Elements(ss + "Row")
                    .Select(row => row.Elements(ss + "Cell").Select(cell => (string)cell.Element(ss + "Data") ?? string.Empty).ToArray())
                    .ToList());
        }

        /// <summary>
        /// The first row of a sheet whose cell in the given column is the given text, and the rows
        /// of its nested lists up to the next row of the sheet.
        /// </summary>
        public static List<string[]> Block(List<string[]> rows, string text, int column = 0)
        {
            int start = rows.FindIndex(row => row[0] != string.Empty && row.Length > column && row[column] == text);
            return rows.Skip(start).TakeWhile((row, index) => index == 0 || row[0] == string.Empty).ToList();
        }

        /// <summary>
        /// The numbered rows of a nested list within a block, after the heading naming the list.
        /// </summary>
        public static List<string[]> Items(List<string[]> block, string list)
        {
            int heading = block.FindIndex(row => row.SkipWhile(cell => cell == string.Empty).FirstOrDefault() == list);
            int depth = System.Array.IndexOf(block[heading], list);
            double number;
            return block.Skip(heading + 1)
                .TakeWhile(row => row.Length > depth && row.Take(depth).All(cell => cell == string.Empty)
                    && (row[depth] == string.Empty || double.TryParse(row[depth], out number)))
                .Where(row => row[depth] != string.Empty)
                .Select(row => row.Skip(depth + 1).ToArray()).ToList();
        }
    }
}
