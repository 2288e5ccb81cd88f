using System;
using System.Linq;
using log4net;

namespace CommLink
{
    /// <summary> Represents a subscription by 1 client for 1 stream of data from a device. </summary>
    public class PageRecord
    {
        #region static vars
        static readonly ILog log = LogManager.GetLogger(typeof(PageRecord));

        #region MaxDataAge
        /// <summary> Time a data packet is still good. </summary>
        /// <remarks> MaxDataAge = 1200000000 in ticks = 120 seconds </remarks>
        private static long MaxDataAge = 120 * TimeSpan.TicksPerSecond;
        #endregion

        #endregion

        #region Fields
        private Frame selector;
        private int marker;
        private int count;
        private long dataTime;
        private byte[] data;
        private Frame client;
        #endregion


        #region Constructors
        /// <summary> Initializes a new instance of the PageRecord class. </summary>
        /// <exception cref="ArgumentNullException">	Thrown when one or more required arguments are null. </exception>
        /// <exception cref="ArgumentException">	Thrown when one or more arguments have unsupported or
        /// 										illegal values. </exception>
        /// <param name="selector">	The selector. </param>
        /// <param name="marker"> 	The marker. </param>
        /// <param name="count">  	Number of. </param>
        /// <param name="data">   	The data. </param>
        /// <param name="dataTime">	The data time. </param>
        /// <param name="client"> 	The client. </param>
        public PageRecord( Frame selector, int marker, int count, byte[] data, long dataTime, Frame client )
        {
            // The arguments are checked before any field is assigned, except client, which is
            // checked only after the other fields are set, so a null client still throws before
            // the object can be used.
            if( selector == null )
                throw new ArgumentNullException("selector");
            // Count must start at 1 or more, because IsValidUpdate accepts only a strictly larger
            // count and rejects a count below 1.
            if( count < 1 )
                throw new ArgumentException( "count=" + count + " count must be > 0" );
            if( data == null )
                throw new ArgumentNullException( "data" );
            this.selector = selector;
            this.marker = marker;
            this.count = count;
            this.data = data;
            this.dataTime = dataTime;
            if( client == null )
                throw new ArgumentNullException("client");
            this.client = client;
        }
        #endregion

        #region Methods
        #region ShouldSend
        /// <summary> Determine if the packet is a retransmission of the stored one, to be answered with the stored reply.
        /// 		  It is if
        /// 		  1. The selectors match
        /// 		  2. The markers match, the count increases, the data is not too old and the data is unchanged. </summary>
        /// <param name="selector">	The selector. </param>
        /// <param name="dataTime">	The data time. </param>
        /// <param name="marker">  	The marker. </param>
        /// <param name="data">    	The data. </param>
        /// <param name="count">   	Number of. </param>
        /// <returns> True if we should send, false if not. </returns>
        public bool IsValidUpdate( Frame selector, long dataTime, byte marker, byte[] data, byte count )
        {
            if( selector == null )
                throw new ArgumentNullException("selector");

            // A different SourceId is treated as a caller error and throws, while a different
            // Channel only rejects the update by returning false.
            if( selector.SourceId != this.selector.SourceId )
                throw new ArgumentException( "The packet type " + selector + " does not match the subscription selector " + this.selector );
            // An older dataTime throws instead of returning false, so callers must never pass data
            // stamped before the subscription's stored time.
            if( dataTime < this.dataTime )
                throw new ArgumentException( "dataTime=" + dataTime + " can not be less than this.dataTime=" + this.dataTime );
            if( data == null )
                throw new ArgumentNullException("data");
            if( count < 1 )
                throw new ArgumentException( "count=" + count + " count must be > 0" );

            // check if selectors match
            if( selector.Channel != this.selector.Channel )
            {
                if( PageRecord.log.IsDebugEnabled )
                    PageRecord.log.Debug( "ShouldSend() rejected data because selector=" + selector.Channel.ToString( "X2" ) + " != this.selector=" + this.selector.Channel.ToString( "X2" ) + " selector=" + selector + " this.selector=" + this.selector + " client=" + client );
                return false;
            }

            // check if the marker matches the previous one
            if( marker != this.marker )
            {
                if( PageRecord.log.IsDebugEnabled )
                    PageRecord.log.Debug( "ShouldSend() rejected data because data=" + marker + " != this.data=" + this.marker + " selector=" + selector + " this.selector=" + this.selector + " client=" + client );
                return false;
            }
            // check if count is increasing in value
            if( count <= this.count )
            {
                if( PageRecord.log.IsDebugEnabled )
                    PageRecord.log.Debug( "ShouldSend() rejected data because count=" + count + " <= this.count=" + this.count + " selector=" + selector + " this.selector=" + this.selector + " client=" + client );
                return false;
            }
            // check for valid dataTime
            if( ( dataTime - this.dataTime ) > PageRecord.MaxDataAge )
            {
                if( PageRecord.log.IsWarnEnabled )
                    PageRecord.log.Warn( "ShouldSend() rejected data because dataTime-MaxDataAge=" + PageRecord.MaxDataAge + " > this.dataTime=" + dataTime + " > MaxDataAge=" + this.dataTime + " this.selector=" + this.selector + " client=" + client );
                return false;
            }
            // The check is by content, so an equal array with different identity still counts as
            // unchanged; this check runs last because it walks the whole array.
            if( !System.Linq.Enumerable.SequenceEqual( data, this.data ) )
            {   // the data changed, so this is a new packet rather than a retransmission
                // The guard checks Warn but the message is logged at Debug, so the hex strings are
                // built whenever Warn is on, even if Debug is off.
                if( PageRecord.log.IsWarnEnabled )
                {
                    string oldMsg = Bytes.ToHexString( data );
                    string newMsg = Bytes.ToHexString( this.data );
                    PageRecord.log.Debug( "ShouldSend() rejected data because it differs from this.data=" + oldMsg + " data=" + newMsg + " selector=" + selector + " this.selector=" + this.selector + " client=" + client );
                }
                return false;
            }

            // Nothing stored is updated on acceptance, so each later call is still compared with
            // the marker, count, time and data given to the constructor.
            if( PageRecord.log.IsDebugEnabled )
                PageRecord.log.Debug( "ShouldSend() AcceptData() client.marker=" + client.SourceIdHex + " selector=" + selector.Channel.ToString( "X2" ) + " data=" + marker + " count=" + count + " selector=" + selector + " this.selector=" + this.selector + " client=" + client );
            return true;
        }
        #endregion
        #endregion

        #region Properties
        /// <summary> Gets the packet type to subscribe to. </summary>
        /// <value> The packet type. </value>
        public Frame Partition
        {
            get { return this.selector; }
        }

        /// <summary> Get the subscription client. </summary>
        /// <value> The subscription client. </value>
        public Frame Owner
        {
            get { return this.client; }
        }
        #endregion
    }
}
