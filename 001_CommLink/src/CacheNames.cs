using System.Threading.Tasks;

namespace CommLink
{
    /// <summary>
    /// API key names.
    /// </summary>
    public sealed class CacheNames
    {
        /// <summary>
        /// The private constructor stops instances from being made; the class only holds the two
        /// static key names.
        /// </summary>
        private CacheNames()
        {
        }

        //=================================================================================
        #region public Data
        /// <summary>
        /// Task ID is a unique ID used to validate the reply packet.  
        /// </summary>
        public static readonly string PrimaryName = "TASK_ID";
        /// <summary>
        /// Marker is 12 bytes of client defined values. The usage of this is up to the client. 
        /// It is given back to the client per response. It is also used as the flag to turn on data for a 
        /// stream of data. by giving a marker when you request a stream. The data associated with that 
        /// stream will have that marker as it's data stream id.
        /// </summary>
        public static readonly string SecondaryName = "MARKER";
        #endregion
    }
}
