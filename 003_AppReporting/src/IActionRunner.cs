using System;

namespace App.Reporting
{
    /// <summary>
    /// Runs a change to the respondent list when it may be made; false when it was not run.
    /// </summary>
    public interface IActionRunner
    {
        bool TryExecute(Action action);
    }
}
