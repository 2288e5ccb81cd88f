/*
 * Keeps a set of integer participant IDs that starts empty; callers can read and add to it.
 */
using System.Collections.Generic;
namespace App.Reporting
{
	public class ParticipantTracker
	{
		private HashSet<int> participantIds;

		public ParticipantTracker()
		{
			ParticipantIds = new HashSet<int>();
		}

		public HashSet<int> ParticipantIds
		{
			get { return participantIds; }
			private set { participantIds = value; }
		}
	}
}
