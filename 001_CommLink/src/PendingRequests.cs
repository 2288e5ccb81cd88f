/*
 * Tracks requests awaiting completion, holding one PageRecord per sender id in a dictionary that
 * all three methods share. Add stores a record built from the request, its sequence number,
 * attempt count, payload, timestamp and owner frame. Find later checks an incoming request against
 * the stored record for the same sender and returns the owner when the record accepts it as a
 * retransmission. Remove drops the entry once it is done. Debug messages are built only when debug
 * logging is enabled, so formatting the payload as hex costs nothing otherwise.
 */
namespace CommLink
{
    public class PendingRequests
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(PendingRequests));
        /// <summary>
        /// Keyed by request.SourceId, so each sender has at most one pending record at a time.
        /// </summary>
        private System.Collections.Generic.Dictionary<uint, PageRecord> records = new System.Collections.Generic.Dictionary<uint, PageRecord>();

        public void Add(Frame request, byte sequenceNumber, byte txAttempt, byte[] payload, long timestamp, Frame owner)
        {
            if (request == null)
            {
                throw new System.ArgumentNullException(Strings.Get(0x200f));
            }
            if (owner == null)
            {
                throw new System.ArgumentNullException(Strings.Get(0x443d));
            }
            // Attempt counts start at 1: a value of 0 throws here and also in Find.
            if (txAttempt < 1)
            {
                throw new System.ArgumentException(Strings.Get(0x224b) + txAttempt + Strings.Get(0x2270));
            }
            if (payload == null)
            {
                throw new System.ArgumentException(Strings.Get(0x2226));
            }
            PageRecord record = new PageRecord(request, sequenceNumber, txAttempt, payload, timestamp, owner);
            // The indexer overwrites any earlier record for this sender instead of throwing on the
            // duplicate key, so the newest Add wins.
            this.records[request.SourceId] = record;
            if (Log.IsDebugEnabled)
            {
                string hex = Bytes.ToHexString(payload);
                Log.Debug(Strings.Get(0x444e) + request.SourceIdHex + Strings.Get(0x44ea) + sequenceNumber + Strings.Get(0x450d) + txAttempt + Strings.Get(0x4524) + hex + Strings.Get(0x454d) + timestamp + Strings.Get(0x4570) + request + Strings.Get(0x458f) + owner + Strings.Get(0x45b0) + this.records.Count);
            }
        }

        /// <summary>
        /// Returns the owner frame only when a record exists for the sender and the record takes
        /// this request for a retransmission of its own; otherwise null.
        /// </summary>
        public Frame Find(Frame request, byte sequenceNumber, byte txAttempt, byte[] payload, long timestamp)
        {
            if (request == null)
            {
                throw new System.ArgumentNullException(Strings.Get(0x200f));
            }
            if (txAttempt < 1)
            {
                throw new System.ArgumentException(Strings.Get(0x224b) + txAttempt + Strings.Get(0x2270));
            }
            if (payload == null)
            {
                throw new System.ArgumentNullException(Strings.Get(0x2226));
            }
            PageRecord record;
            Frame result = null;
            // When there is no record for the sender, the result is null, the same as for a
            // rejected update.
            if (this.records.TryGetValue(request.SourceId, out record))
            {
                try
                {
                    if (record.IsValidUpdate(request, timestamp, sequenceNumber, payload, txAttempt))
                    {
                        result = record.Owner;
                    }
                }
                catch (System.ArgumentException)
                {
                    // A request older than the stored record is not a valid update.
                    result = null;
                }
            }
            // Find leaves the record in the dictionary even when it matches; only Remove takes it
            // out.
            return result;
        }

        public bool Remove(uint sourceId)
        {
            // An unknown id returns false rather than throwing, and the debug line then reports
            // the miss along with the remaining count.
            bool removed = this.records.Remove(sourceId);
            if (Log.IsDebugEnabled)
            {
                if (removed)
                {
                    Log.Debug(Strings.Get(0x45fb) + FrameCodec.FormatHex(sourceId) + Strings.Get(0x45b0) + this.records.Count);
                }
                else
                {
                    Log.Debug(Strings.Get(0x46a5) + FrameCodec.FormatHex(sourceId) + Strings.Get(0x45b0) + this.records.Count);
                }
            }
            return removed;
        }
    }
}
