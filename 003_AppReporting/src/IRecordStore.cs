/*
 * Saves a value with a header snapshot, loads a page starting from a row, and reports whether it
 * is enabled.
 */
using System.Collections.Generic;

namespace App.Reporting
{
    public interface IRecordStore
    {
        ColumnSelection Save(object value, HeaderSnapshot snapshot);
        List<ColumnSelection> LoadPage(int row);
        bool IsEnabled { get; }
    }
}
