using System;

namespace CommLink
{
    /// <summary>
    /// Two-byte poll setup frame: sequence number and answer format share the first byte, option
    /// count and response limit share the second.
    /// </summary>
    public class PollFrame : IBinaryPacket
    {
        public const  int HeaderLength    = 2;
        private byte  sequenceNum;
        private ChoiceQuestion pollInfo;


        public PollFrame(byte sequenceNum, ChoiceQuestion pollInfo)
        {
                // The sequence number occupies the top nibble of the first byte, so only 0 to 15
                // fit.
                if ((sequenceNum & 0xF0) > 0) 
                throw new ArgumentException("Invalid sequenceNum: " + sequenceNum + " (Should be < 16)");
            if (pollInfo == null) throw new ArgumentNullException("pollInfo");

            this.SequenceNumber = sequenceNum;
            this.PollInfo       = pollInfo;
        }

        public byte[] ToBytes()
        {
            byte firstByte  = (byte)(SequenceNumber << 4);
            firstByte     |= (byte)PollInfo.AnswerOptionFormat;
            // Bit 1 carries the duplicates flag; it is ORed over whatever the answer format set in
            // the low nibble.
            firstByte      = (byte)(firstByte | ((PollInfo.DuplicatesAllowed) ? 1 : 0) << 1);

            // Option count goes in the high nibble and response limit in the low nibble, so each
            // must stay below 16 to avoid spilling.
            byte secondByte = (byte)(PollInfo.NoOfAnswerOptions << 4);
            secondByte     |= (byte)PollInfo.MaxNoOfResponses;

            return new byte[] {firstByte, secondByte};
        }

        public byte SequenceNumber 
        {
            get { return this.sequenceNum; }
            private set { this.sequenceNum = value; }
        }

        public ChoiceQuestion PollInfo 
        {
            get { return this.pollInfo; }
            private set { this.pollInfo = value; }
        }

    }
}
