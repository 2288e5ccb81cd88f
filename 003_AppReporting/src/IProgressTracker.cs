/*
 * Tracks progress through a set of items: Current and Total have both setters and Set methods,
 * flags are set and read by int index, and a History list, an attempt count, completion and Reset
 * sit alongside, with ProgressChanged to announce changes.
 */
using System;
using System.Collections.Generic;

namespace App.Reporting
{
    public interface IProgressTracker : IConnectionSettings
    {
        event EventHandler ProgressChanged;
        object Current { get; set; }
        /// <summary>
        /// Adds a choice that Current can take.
        /// </summary>
        void AddItem(object item);
        int Total { get; set; }
        void SetCurrent(object value);
        void SetTotal(int index);
        bool IsComplete { get; }
        void SetFlag(int index, bool value);
        bool HasFlag(int index);
        object GetValue(int position);
        List<object> History { get; }
        int Attempts { get; }
        void Reset();
    }
}
