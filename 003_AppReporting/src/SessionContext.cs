using System;

namespace App.Reporting
{
    /// <summary>
    /// The context a session document is read in: who runs it, since when, and the time zone. It is
    /// 002's TimeZoneContext, which the session readers take.
    /// </summary>
    public class SessionContext : Analysis.TimeZoneContext
    {
        public SessionContext(string owner, string start, TimeZoneInfo timeZone)
            : base(owner, start, timeZone)
        {
        }
    }
}
