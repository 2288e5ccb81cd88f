/*
 * Holds one vote as a timestamp and two integers fixed at construction, plus a selection flag that
 * is its only mutable state. The constructor's userInputId is read back as Weight and
 * previousInputId as Position.
 */
using System;

namespace Analysis
{
    public class VoteRecord
    {
        private DateTime dateTime;
        private int userInputId;
        private int previousInputId;
        private bool analysed;

        /// <summary>
        /// Nothing is checked here: any DateTime and any integers, zero or negative included, are
        /// stored as given.
        /// </summary>
        public VoteRecord(DateTime dateTime, int userInputId, int previousInputId)
        {
            this.dateTime = dateTime;
            this.userInputId = userInputId;
            this.previousInputId = previousInputId;
        }

        /// <summary>
        /// Gets the timestamp.
        /// </summary>
        /// <value>The timestamp.</value>
        public DateTime Timestamp
        {
            get
            {
                return dateTime;
            }
        }

        /// <summary>
        /// Gets the weight.
        /// </summary>
        /// <value>The weight.</value>
        public int Weight
        {
            get
            {
                return userInputId;
            }
        }

        /// <summary>
        /// Gets the position.
        /// </summary>
        /// <value>The position.</value>
        public int Position
        {
            get
            {
                return previousInputId;
            }
        }

        /// <summary>
        /// Starts false because the constructor never sets it; callers can switch it freely.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return analysed;
            }
            set
            {
                analysed = value;
            }
        }
    }
}
