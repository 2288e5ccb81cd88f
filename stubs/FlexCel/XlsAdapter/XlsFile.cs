// Stand-in for FlexCel (commercial report engine, not served by any registry): the workbook.
// A workbook is a list of sheets, each a name and rows of cells; a cell holds a text, a number
// or nothing. It is stored as an XML Spreadsheet 2003 document (plain XML that spreadsheet
// programs open), which FlexCelReport.Run writes and Open reads back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using FlexCel.Core;

namespace FlexCel.XlsAdapter
{
    public class XlsFile
    {
        private static readonly XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";

        private readonly List<TFlxFormat> formats = new List<TFlxFormat>();

        /// <summary>
        /// The callers always pass true; what the flag selects is not known from them, and the
        /// stand-in does not use it.
        /// </summary>
        public XlsFile(bool option)
        {
            Sheets = new List<Sheet>();
            ActiveSheet = 1;
        }

        internal List<Sheet> Sheets { get; private set; }

        /// <summary>
        /// The sheet that SetCellFormat works on, counted from 1.
        /// </summary>
        public int ActiveSheet { get; set; }

        /// <summary>
        /// Keeps the format and returns its index for SetCellFormat.
        /// </summary>
        public int AddFormat(TFlxFormat format)
        {
            formats.Add(format);
            return formats.Count - 1;
        }

        /// <summary>
        /// Gives the cell at row and column (both counted from 1) of the active sheet the format
        /// at index xf, adding rows and cells up to it where the sheet is shorter.
        /// </summary>
        public void SetCellFormat(int row, int col, int xf)
        {
            Sheet sheet = Sheets[ActiveSheet - 1];
            while (sheet.Rows.Count < row)
            {
                sheet.Rows.Add(new List<object>());
            }
            List<object> cells = sheet.Rows[row - 1];
            while (cells.Count < col)
            {
                cells.Add(null);
            }
            sheet.CellFormats[new KeyValuePair<int, int>(row, col)] = xf;
        }

        /// <summary>
        /// Replaces the workbook's sheets by those stored in the stream; an empty stream holds
        /// no sheet.
        /// </summary>
        public void Open(Stream stream)
        {
            Sheets.Clear();
            ActiveSheet = 1;
            if (stream.Length == stream.Position)
            {
                return;
            }
            XDocument document = XDocument.Load(stream);
            foreach (XElement worksheet in document.Root.Elements(ss + "Worksheet"))
            {
                Sheet sheet = new Sheet((string)worksheet.Attribute(ss + "Name"));
                foreach (XElement row in worksheet.Elements(ss + "Table").Elements(ss + "Row"))
                {
                    sheet.Rows.Add(row.Elements(ss + "Cell").Select(ReadCell).ToList());
                }
                Sheets.Add(sheet);
            }
        }

        private static object ReadCell(XElement cell)
        {
            XElement data = cell.Element(ss + "Data");
            if (data == null)
            {
                return null;
            }
            if ((string)data.Attribute(ss + "Type") == "Number")
            {
                return double.Parse(data.Value, CultureInfo.InvariantCulture);
            }
            return data.Value;
        }

        /// <summary>
        /// Writes the workbook to the stream and leaves the stream open.
        /// </summary>
        internal void Save(Stream stream)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = new UTF8Encoding(false);
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartDocument();
                writer.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                writer.WriteStartElement(string.Empty, "Workbook", ss.NamespaceName);
                writer.WriteAttributeString("xmlns", "ss", null, ss.NamespaceName);
                foreach (Sheet sheet in Sheets)
                {
                    writer.WriteStartElement(string.Empty, "Worksheet", ss.NamespaceName);
                    writer.WriteAttributeString("ss", "Name", ss.NamespaceName, sheet.Name);
                    writer.WriteStartElement(string.Empty, "Table", ss.NamespaceName);
                    foreach (List<object> row in sheet.Rows)
                    {
                        writer.WriteStartElement(string.Empty, "Row", ss.NamespaceName);
                        foreach (object value in row)
                        {
                            WriteCell(writer, value);
                        }
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        private static void WriteCell(XmlWriter writer, object value)
        {
            writer.WriteStartElement(string.Empty, "Cell", ss.NamespaceName);
            if (value != null)
            {
                // A number that is not finite has no spreadsheet form and is written as its text.
                bool number = value is double && !double.IsNaN((double)value) && !double.IsInfinity((double)value);
                writer.WriteStartElement(string.Empty, "Data", ss.NamespaceName);
                writer.WriteAttributeString("ss", "Type", ss.NamespaceName, number ? "Number" : "String");
                writer.WriteString(CellText(value, "R"));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// The text of a cell value; numbers are written with the given format, culture-neutral.
        /// </summary>
        internal static string CellText(object value, string numberFormat)
        {
            if (value is double)
            {
                return ((double)value).ToString(numberFormat, CultureInfo.InvariantCulture);
            }
            return value == null ? string.Empty : value.ToString();
        }
    }

    /// <summary>
    /// One sheet of a workbook: its name, its rows of cell values (string, double or null) and
    /// the format indexes given to cells by row and column.
    /// </summary>
    internal class Sheet
    {
        public Sheet(string name)
        {
            Name = name;
            Rows = new List<List<object>>();
            CellFormats = new Dictionary<KeyValuePair<int, int>, int>();
        }

        public string Name { get; private set; }

        public List<List<object>> Rows { get; private set; }

        public Dictionary<KeyValuePair<int, int>, int> CellFormats { get; private set; }
    }
}
