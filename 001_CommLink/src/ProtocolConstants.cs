/*
 * Groups the protocol's fixed sizes, timeouts, retry limits and status codes as compile-time
 * integer constants.
 */
namespace CommLink
{
    public abstract class ProtocolConstants
    {
        public const int HeaderSize = 2;
        public const int ReadTimeout = 10;
        public const int FrameSize = 8;
        public const int TrailerSize = 3;
        public const int RetryLimit = 4;
        public const int NoFlags = 0;
        public const int ReceiveBufferSize = 0x10;
        public const int BufferSize = 0x10;
        public const int ChecksumSize = 2;
        public const int StatusOk = 0;
        public const int StatusBusy = 1;
        public const int StatusError = 2;
        public const int MaxAttempts = 5;
        public const int PollInterval = 8;

        /// <summary>
        /// The private constructor, together with abstract, prevents instantiation and outside
        /// subclassing, so members are read as ProtocolConstants.Name.
        /// </summary>
        private ProtocolConstants()
        {
        }
    }
}
