using System;

namespace App.Reporting
{
    /// <summary>
    /// Text typed into a row of a list: the row, the text, and whether the handler dealt with it
    /// (Acknowledged: the list keeps the row's own text instead of the typed one).
    /// </summary>
    public class ItemEventArgs : EventArgs
    {
        public ItemEventArgs(int index, string message)
        {
            Index = index;
            Message = message;
        }

        public int Index { get; private set; }
        public string Message { get; private set; }
        public bool Acknowledged { get; set; }
    }
}
