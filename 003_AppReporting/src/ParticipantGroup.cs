using System.Collections.Generic;

namespace App.Reporting
{
    /// <summary>
    /// A tier of the session's known participants (the lowest or the highest scorers), for the
    /// discrimination index.
    /// </summary>
    public class ParticipantGroup
    {
        public ParticipantGroup()
        {
            Participants = new List<PageBlock>();
        }

        public List<PageBlock> Participants { get; set; }
    }
}
