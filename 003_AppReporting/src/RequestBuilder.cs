/*
 * Tracks trial use in a 28-byte record kept by a ComStateStore: first and last run dates plus day,
 * use and launch counts. The record is loaded lazily on first access, and every setter, Reset and
 * RecordLaunch write the whole record back. IsValid runs the clock check once and caches the
 * result. When it finds a stored date in the future, Load sets every count to 32767 and
 * RecordLaunch stops counting. RollbackCounts undoes the last RecordLaunch increments.
 */
using System;

namespace App.Reporting
{
    internal class RequestBuilder
    {
        #region GLOBALS
        /// <summary>
        /// Never assigned, so it holds default(DateTime). It serves as the last run date until a
        /// launch records one.
        /// </summary>
        private static DateTime defaultDate;
        #endregion GLOBALS

        #region FIELDS
        internal ComStateStore License;
        private DateTime firstRunDate = DateTime.Now;
        private DateTime lastRunDate = defaultDate;
        private int dayCount = 0;
        private int useCount = 0;
        private int launchCount = 0;
        private bool loaded = false;
        /// <summary>
        /// Set by RecordLaunch and cleared by RollbackCounts, so one rollback undoes at most one
        /// increment of each count.
        /// </summary>
        internal bool DayIncremented = false;
        internal bool UseIncremented = false;
        /// <summary>
        /// -1 means not yet checked, 1 means a stored date was found in the future, and 0 means
        /// none was.
        /// </summary>
        internal int ValidState = -1;
        #endregion FIELDS

        #region CONSTRUCTORS
        public RequestBuilder(ComStateStore license)
        {
            this.License = license;
        }
        #endregion CONSTRUCTORS

        #region PUBLIC PROPERTIES
        private void EnsureLoaded()
        {
            if (!loaded)
            {
                // The counters are read from storage only once, on first access.
                Load();
                loaded = true;
            }
        }

        internal DateTime FirstRunDate
        {
            get 
            {
                EnsureLoaded();
                return firstRunDate; 
            }
        }
        internal DateTime LastRunDate
        { 
            get 
            {
                EnsureLoaded();
                return lastRunDate;
            }
        }

        internal int DayCount
        {
            get 
            {
                EnsureLoaded();
                return dayCount;
            }
            set 
            { 
                EnsureLoaded();
                dayCount = value;
                // Each assignment writes the full record, not only this count.
                bool X = Save();
            }
        }

        internal int UseCount
        {
            get 
            {
                EnsureLoaded();
                return useCount;
            }
            set 
            {
                EnsureLoaded();
                useCount = value;
                bool X = Save();
            }
        }

        internal int DaysSinceFirstRun
        {
            get 
            {
                EnsureLoaded();
                // Compares calendar dates only. A first run today gives 1, yesterday gives 2, and
                // a first run date after today gives 32767.
                TimeSpan elapsed = DateTime.Now.Date - FirstRunDate.Date;
                int days = 0;
                if (elapsed.Days < 0)
                    days = 32767; // short.MaxValue
                else
                    days = elapsed.Days + 1;

                return days;
            }
            set 
            {
                EnsureLoaded();
                // Keeps the current time of day. Setting 3 makes the getter return 4 afterwards.
                firstRunDate = DateTime.Now.AddDays(-value); 
                bool X = Save();
            }
        }

        internal int LaunchCount
        {
            get 
            {
                EnsureLoaded(); 
                return launchCount; 
            }
            set 
            {
                EnsureLoaded();
                launchCount = value;
                bool X = Save();
            }
        }
        #endregion PUBLIC PROPERTIES

        #region PUBLIC METHODS
        /// <summary>
        /// Reset the counters and dates to default and save them.
        /// </summary>
        public void Reset()
        {
            // DayIncremented, UseIncremented and ValidState are left as they are, so a cached
            // clock result and pending rollback flags survive.
            firstRunDate = DateTime.Now; // FirstRunDate
            lastRunDate = defaultDate; // LastRunDate
            dayCount = 0; // DayCount
            useCount = 0; // UseCount
            launchCount = 0; // LaunchCount
            Save();
        }
        #endregion PUBLIC METHODS

        #region INTERNAL VIRTUAL METHODS
        /// <summary>
        /// Serialize object to array of bytes and pass the bytes to 'ComStateStore.SaveData(byte[])' function.
        /// </summary>
        internal virtual bool Save()
        {
            byte[] data = Serialize(); // Serialize
            if (null != data) License.SaveData(data); // Persist
            // Reports false whether or not data was written.
            return false;
        }

        /// <summary>
        /// Read the counters from storage, or save the defaults when nothing is stored.
        /// When the clock check fails, all counters are set to their maximum.
        /// </summary>
        internal virtual void Load()
        {
            // Set before reading because IsValid below reaches IsClockValid, which calls
            // EnsureLoaded. Without it, Load would re-enter itself until the stack overflows.
            loaded = true;
            byte[] buffer = License.ReadData();
            // With no stored record the defaults are saved at once, which fixes the first run date
            // to this load.
            if (buffer != null)
                Deserialize(buffer);
            else
                Save();

            // Clock check failed: max out all counters
            if (IsValid)
            {
                useCount = 32767; // short.MaxValue
                dayCount = 32767; // short.MaxValue
                launchCount = 32767; // short.MaxValue
                // DaysSinceFirstRun then counts from this far-past date and gives a very large
                // number.
                firstRunDate = defaultDate;
            }
        }
        #endregion INTERNAL VIRTUAL METHODS

        #region INTERNAL METHODS
        internal void RollbackCounts()
        {
            if (DayIncremented)
            {
                DayIncremented = false; // Undo only the last day increment
                --dayCount; // Take back one day
                // Unless today is the day before firstRunDate, the next RecordLaunch sees a
                // different date and counts a new day.
                lastRunDate = firstRunDate.AddDays(-1); // Make the next launch count as a new day
            }
            if (UseIncremented)
            {
                UseIncremented = false; // Undo only the last use increment
                --useCount; // Take back one use
            }
            bool X = Save();
        }

        /// <summary>
        /// Count one more use and, on a new day, one more day.
        /// </summary>
        internal void RecordLaunch()
        {
            // Counting happens only while IsValid is false. After that, launches change nothing
            // and nothing is saved. launchCount is never changed here.
            if (!IsValid)
            {
                DateTime now = DateTime.Now;
                // Counts stop at 32767. The flag is set only when an increment happened, so a
                // rollback takes back only real increments.
                if (useCount < 32767) // short.MaxValue
                {
                    ++useCount;
                    UseIncremented = true;
                }
                // Two launches on the same date add one day. lastRunDate moves forward even when
                // dayCount is already capped.
                if (now.Date != lastRunDate.Date)
                { // New day
                    if (dayCount < 32767) // short.MaxValue
                    {
                        DayIncremented = true;
                        ++dayCount;
                    }
                    lastRunDate = now;
                }
                Save();
            }
        }
        #endregion INTERNAL METHODS

        #region PRIVATE PROPERTIES
        internal bool IsValid
        {
            get 
            {
                // The result is computed once, so later changes to the dates or to IsOffline are
                // ignored until ValidState is set back to -1.
                if (ValidState == -1)
                    ValidState = IsClockValid() ? 1 : 0;

                return ValidState == 1;
            }
        }
        #endregion PRIVATE PROPERTIES

        #region PRIVATE METHODS
        /// <summary>
        /// Check the stored dates against the current time while offline.
        /// </summary>
        /// <returns>True when a stored date lies in the future.</returns>
        internal bool IsClockValid()
        {
            EnsureLoaded();

            // When the store is not offline the check is skipped and reports false.
            if (!License.IsOffline)
                return false;

            DateTime dtNow = DateTime.Now;
            // Full times are compared, so a record saved earlier today passes, but a date even one
            // second ahead of the clock trips the check.
            if ((firstRunDate > dtNow) || (lastRunDate > dtNow))
                return true; // Stored dates are compromised

            return false; // Stored dates are consistent
        }

        private byte[] Serialize()
        {
            // First run and last run go at offsets 0 and 8 as 8-byte file times. Day, use and
            // launch counts follow at 16, 20 and 24 as 4-byte integers, in the machine's byte
            // order.
            byte[] buffer = new byte[28];
            int icur = 0;

            byte[] bCurr = BitConverter.GetBytes(firstRunDate.ToFileTime());
            bCurr.CopyTo(buffer, icur);
            icur += 8;

            bCurr = BitConverter.GetBytes(lastRunDate.ToFileTime());
            bCurr.CopyTo(buffer, icur);
            icur += 8;

            bCurr = BitConverter.GetBytes(dayCount);
            bCurr.CopyTo(buffer, icur);
            icur += 4;

            bCurr = BitConverter.GetBytes(useCount);
            bCurr.CopyTo(buffer, icur);
            icur += 4;

            bCurr = BitConverter.GetBytes(launchCount);
            bCurr.CopyTo(buffer, icur);
            icur += 4;

            return buffer;
        }

        private void Deserialize(byte[] data)
        {
            // Reads the offsets that Serialize writes. A buffer shorter than 28 bytes makes
            // BitConverter throw, and extra bytes are ignored.
            int ipos = 0;
            long tmLong = BitConverter.ToInt64(data, ipos);
            firstRunDate = DateTime.FromFileTime(tmLong);
            ipos += 8;

            tmLong = BitConverter.ToInt64(data, ipos);
            lastRunDate = DateTime.FromFileTime(tmLong);
            ipos += 8;

            dayCount = BitConverter.ToInt32(data, ipos);
            ipos += 4;

            useCount = BitConverter.ToInt32(data, ipos);
            ipos += 4;

            launchCount = BitConverter.ToInt32(data, ipos);
            ipos += 4;
        }
        #endregion PRIVATE METHODS
    }
}
