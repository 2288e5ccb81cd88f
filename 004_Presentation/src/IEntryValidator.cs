/*
 * Adds Refresh and a check of an entry string's validity to IChartSource.
 */
namespace Presentation { using System.Drawing; using System;
    public interface IEntryValidator : IChartSource { void Refresh(); bool IsValid(string entry); }
}
