using System;
using System.Collections.Generic;
using System.Linq;
using Util.ArgumentChecking;
using log4net;

namespace Analysis
{
	/// <summary>
	/// This class is responsible for keeping track of the votes occurring in a session
	/// </summary>
	public class UsageLog
	{
        /// <summary>
        /// Votes are kept in the order Record is called, and the list is not synchronized.
        /// </summary>
        private IList<VoteRecord> votes = new List<VoteRecord>();


		public UsageLog()
		{
        }

		/// <summary>
		/// Creates a new VoteRecord Object and adds it to our vote List.
		/// <exception cref="ArgumentNullException">vote is null.</exception>
		/// </summary>
        public void Record(IDataBridge vote)
		{
			if (vote == null) 
			{
				throw new ArgumentNullException("vote");
			}
			// Each entry is stamped with local time when it is recorded, not with the time the
			// vote was cast.
			DateTime now = DateTime.Now;
            VoteRecord voteRecord =
                new VoteRecord(now,
                vote.InputSource.Id,
                vote.OutputSource.Id);

            votes.Add(voteRecord);

		}

        /// <summary>
		/// Gets a copy of the list of recorded VoteRecord objects.
		/// <returns>
		/// A list of VoteRecord objects.
		/// </returns>
		/// </summary>
        public IList<VoteRecord> Entries
        {
            get
            {
                // Returning a copy means callers cannot change the log, although the VoteRecord
                // objects inside are the same shared instances.
                return new List<VoteRecord>(votes);
            }
        }

		/// <summary>
		/// Removes everything from our list of vote events.
		/// </summary>
		public void Clear()
		{
			votes.Clear();
		}
	}
}
