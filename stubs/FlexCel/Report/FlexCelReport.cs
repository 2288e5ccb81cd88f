// Stand-in for FlexCel (commercial report engine, not served by any registry): the report run.
// It does no template language. It keeps the tables the report code adds (a name and a list of
// row objects) and, when the report runs, writes a workbook with one sheet per table: a heading
// row of the row type's public properties, then one row of their values per object. A property
// that holds a list is written as its item count, and its items follow the row as a block moved
// one column to the right (a heading row with the property name, then one numbered row per
// item), so nested lists show in the same sheet.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using FlexCel.XlsAdapter;

namespace FlexCel.Report
{
    public class FlexCelReport
    {
        private readonly List<KeyValuePair<string, Table>> tables = new List<KeyValuePair<string, Table>>();

        /// <summary>
        /// The callers always pass true; what the flag selects is not known from them, and the
        /// stand-in does not use it.
        /// </summary>
        public FlexCelReport(bool option)
        {
        }

        /// <summary>
        /// Kept as set; the stand-in writes no formulas, so there are no references to adjust.
        /// </summary>
        public bool SemiAbsoluteReferences { get; set; }

        /// <summary>
        /// Adds the rows under the table name, replacing a table of the same name. The rows are
        /// read when the report runs, so later additions to the list are written too.
        /// </summary>
        public void AddTable<T>(string tableName, IEnumerable<T> table)
        {
            tables.RemoveAll(t => t.Key == tableName);
            tables.Add(new KeyValuePair<string, Table>(tableName, new Table(typeof(T), table)));
        }

        /// <summary>
        /// Writes the tables to the output stream as a workbook. The template is not read: the
        /// stand-in has no template language, and the templates may be missing or empty.
        /// </summary>
        public void Run(Stream templateStream, Stream outStream)
        {
            XlsFile workbook = new XlsFile(true);
            foreach (KeyValuePair<string, Table> table in tables)
            {
                // A sheet needs a name; a table added under an empty name gets its position.
                string name = string.IsNullOrEmpty(table.Key) ? "Sheet" + (workbook.Sheets.Count + 1) : table.Key;
                Sheet sheet = new Sheet(name);
                WriteRows(sheet, null, table.Value.RowType, table.Value.Rows, 0);
                workbook.Sheets.Add(sheet);
            }
            workbook.Save(outStream);
        }

        /// <summary>
        /// Writes a heading row and one row per item, indent columns to the right. A nested block
        /// (title not null) starts its heading with the title and each row with the item number.
        /// </summary>
        private static void WriteRows(Sheet sheet, string title, Type rowType, IEnumerable rows, int indent)
        {
            PropertyInfo[] columns = IsValue(rowType) ? null : rowType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0).ToArray();
            List<object> heading = new List<object>(new object[indent]);
            if (title != null)
            {
                heading.Add(title);
            }
            heading.AddRange(columns == null ? new[] { "Value" } : columns.Select(p => p.Name));
            sheet.Rows.Add(heading);

            int number = 0;
            foreach (object row in rows)
            {
                number++;
                List<object> cells = new List<object>(new object[indent]);
                if (title != null)
                {
                    cells.Add((double)number);
                }
                List<KeyValuePair<PropertyInfo, IEnumerable>> details = new List<KeyValuePair<PropertyInfo, IEnumerable>>();
                if (columns == null)
                {
                    cells.Add(CellValue(row));
                }
                foreach (PropertyInfo column in columns ?? new PropertyInfo[0])
                {
                    object value = row == null ? null : column.GetValue(row, null);
                    IEnumerable list = value is string ? null : value as IEnumerable;
                    if (list != null)
                    {
                        details.Add(new KeyValuePair<PropertyInfo, IEnumerable>(column, list));
                        value = (double)list.Cast<object>().Count();
                    }
                    cells.Add(CellValue(value));
                }
                sheet.Rows.Add(cells);
                foreach (KeyValuePair<PropertyInfo, IEnumerable> detail in details)
                {
                    if (detail.Value.Cast<object>().Any())
                    {
                        WriteRows(sheet, detail.Key.Name, ItemType(detail.Key.PropertyType), detail.Value, indent + 1);
                    }
                }
            }
        }

        /// <summary>
        /// True for a type whose value fills one cell: numbers, text, dates, enums and the like.
        /// </summary>
        private static bool IsValue(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(object);
        }

        private static Type ItemType(Type listType)
        {
            Type enumerable = listType.IsGenericType && listType.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? listType
                : listType.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable == null ? typeof(object) : enumerable.GetGenericArguments()[0];
        }

        /// <summary>
        /// Numbers become doubles; dates are written as text; other values as their text.
        /// </summary>
        private static object CellValue(object value)
        {
            if (value == null || value is double)
            {
                return value;
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            if (value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is decimal)
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            return value.ToString();
        }

        private class Table
        {
            public Table(Type rowType, IEnumerable rows)
            {
                RowType = rowType;
                Rows = rows;
            }

            public Type RowType { get; private set; }

            public IEnumerable Rows { get; private set; }
        }
    }
}
