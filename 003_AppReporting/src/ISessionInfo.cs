/*
 * Describes a session with a name, a path, an editable student name, a context, options and an
 * Updated event.
 */
using System;

namespace App.Reporting
{
    public interface ISessionInfo
    {
        event EventHandler Updated;
        string Name { get; }
        string StudentName { get; set; }
        string Path { get; }
        IConnectionSettings Context { get; }
        IQuestionItem Options { get; }
    }
}
