using System;
using System.Collections.Generic;

namespace App.Reporting
{
        #region PageBlock

        /// <summary>
        /// A list of responses for a given session/class
        /// </summary>
        public class PageBlock
        {
            #region p002

            /// <summary>
            /// A collection of properties that belong to the participant
            /// i.e; StudentID, FirstName, LastName, ActionDateTime, FullName, DisplayName
            /// </summary>
            public List<ColumnOption> Properties { get; private set; }

            /// <summary>
            /// The responses collected for the participant session
            /// </summary>
            public List<SurveyResponse> Responses { get; private set; }

            /// <summary>
            /// The ID of the participant
            /// </summary>
            public int? ID { get; private set; }

            /// <summary>
            /// If the students name is not known then this will be set to True
            /// </summary>
            public bool Anonymous { get; private set; }

            /// <summary>
            /// In terms of attendance the participant has answered this session
            /// </summary>
            public bool Attended { get; set; }

            /// <summary>
            /// The attendance responses for the participant session
            /// </summary>
            public List<SessionOptions> AttendanceResponses { get; private set; }
            /// <summary>
            /// Total value of response score session e.g; 
            /// this student received 20 points while 10 is the highest acheived point. 
            /// </summary>
            public double ResponseScoreSessionTotal { get; set; }
            /// <summary>
            /// Highest point value achieved by participants within this session e.g 10
            /// </summary>
            public double SessionMaxPoints { get; set; }

            /// <summary>
            /// A collection of dvevice ID's associated with this participant session
            /// </summary>
            public List<string> DeviceIDs { get; private set; }
            /// <summary>
            /// This is the performance score in relation to response and session maximum point value
            /// </summary>
            public double ParticipantsScoreSessionTotal { get; set; }
            #endregion
            #region p002

            /// <summary>
            /// Validates device IDs for the anonymous case, then builds a session with empty
            /// collections and zero score totals.
            /// </summary>
            public PageBlock(int? id, List<string> deviceIds, bool anon, bool attended)
            {
                if (string.Empty.Equals(id))
                    throw new ArgumentException("The ID value for this session cannot be an empty string");

                // A null device list is rejected here so the Count check below and the list copy
                // never see null. An empty list passes for a named participant.
                if (deviceIds == null)
                    throw new ArgumentNullException("The device ID collection for this session cannot be NULL");

                // An anonymous participant is known only by its handset, so exactly one device ID
                // is required; zero or several throw. This relies on the null check above running
                // first, since Count is read here.
                if (anon && deviceIds.Count != 1)
                    throw new ArgumentException("The device ID's collection for this anonymous session should have just one item, this collection currently has: " + deviceIds.Count + " number of items");

                // ID may be null, and is stored as given.
                ID = id;
                // The device IDs are copied into a new list, so later changes to the caller's list
                // do not alter this session.
                DeviceIDs = new List<string>(deviceIds);
                Anonymous = anon;
                // Properties, responses and attendance responses always start empty and non-null,
                // so callers can add to them without checking.
                Properties = new List<ColumnOption>();
                Responses = new List<SurveyResponse>();
                AttendanceResponses = new List<SessionOptions>();
                Attended = attended;
            }

            #endregion
        }
        #endregion

}
