/*
 * Describes a grid of rows and columns with a selection-change event, sorting by columns, writes
 * to single cells, row lookup by values, and column widths.
 */
using System;

namespace App.Reporting
{
    public interface IDataGridSource
    {
        event EventHandler SelectionChanged;
        IParameterStore Columns { get; set; }
        void SetColumnWidths(int[] widths);
        /// <summary>
        /// FindRow matches a row by an array of cell values and returns its int index; the second
        /// overload also passes a context object.
        /// </summary>
        int FindRow(string[] values);
        int FindRow(object context, string[] values);
        void SortBy(int[] columns);
        /// <summary>
        /// SetCell takes the column index before the row index.
        /// </summary>
        void SetCell(int column, int row, string value);
        int[] ColumnWidths { get; }
        object[] Values { get; }
        int[] SortOrder { get; }
        object GetRow(int row);
        bool HasSelection { get; }
        void ClearSelection();
        int RowCount { get; }
        int ColumnCount { get; }
        void SetRowVisible(int column, bool visible);
        bool IsOpen { get; set; }
    }
}
