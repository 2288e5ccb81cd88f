using System;
using log4net;

namespace CommLink
{
    /// <summary>
    /// One-byte packet carrying a sequence number and an answer format.
    /// </summary>
    public class AnswerOptionCommand: IBinaryPacket
    {
        /// <summary>
        /// Referencenummer for den overordnede besked / flertalsrespons
        /// </summary>
        public const int CommandCode = 0x01;

        /// <summary>
        /// Sekvensnummer for answer options. Indikerer hvilken rutine der er tale om, hvis der er flere i den totale besked / respons. 
        /// </summary>
        private byte sequenceNumber;

        /// <summary>
        /// Format på svarmuligheder. Formatet skal være det samme som angivet i Feedback message (is 592.401)
        /// </summary>
        private PowerState answerOptionFormat;

        public AnswerOptionCommand(byte sequence, PowerState format)
        {
            // The sequence must fit in the low four bits, 0 to 15, because ToBytes shifts it into
            // the high nibble of the single byte.
            if ((sequence & 0xF0) > 0)
                throw new ArgumentException(Strings.Get(3926) + sequence + Strings.Get(3975));
            this.SequenceNumber = sequence;
            this.AnswerOptionFormat = format;
        }

        /// <summary>
        /// Serialize to a transmittionble format, byte[].
        /// </summary>
        /// <returns>Serialized packet.</returns>
        public byte[] ToBytes()
        {
            // The byte packs the sequence in the high nibble and the format in the low nibble; for
            // example, sequence 3 with format 2 gives 0x32. A format value above 15 would
            // overwrite sequence bits.
            byte dataLen = (byte)(this.SequenceNumber << 4);
            dataLen |= (byte)this.AnswerOptionFormat;

            return new byte[] { dataLen };
        }

        public byte SequenceNumber
        {
            get { return sequenceNumber; }
            private set { sequenceNumber = value; }
        }

        public PowerState AnswerOptionFormat
        {
            get { return answerOptionFormat; }
            private set { answerOptionFormat = value; }
        }


    }

    /// <summary>
    /// Same layout as AnswerOptionCommand, with the low nibble holding the maximum character code.
    /// </summary>
    public class MaxCharactersCommand: IBinaryPacket
    {
        /// <summary>
        /// Referencenummer for den overordnede besked / flertalsrespons
        /// </summary>
        public const int CommandCode = 0x01;

        /// <summary>
        /// Sekvensnummer for answer options. Indikerer hvilken rutine der er tale om, hvis der er flere i den totale besked / respons. 
        /// </summary>
        private byte sequenceNumber;

        /// <summary>
        /// Maksimum par tegn der kan meldes ind.
        /// </summary>
        private ResultCode maxNoOfCharacters;

        public MaxCharactersCommand(byte sequence, ResultCode maxCharacters)
        {
            if ((sequence & 0xF0) > 0)
                throw new ArgumentException(Strings.Get(3926) + sequence + Strings.Get(3975));
            this.SequenceNumber = sequence;
            this.MaxNoOfCharacters = maxCharacters;
        }

        /// <summary>
        /// Serialize to a transmittionble format, byte[].
        /// </summary>
        /// <returns>Serialized packet.</returns>
        public byte[] ToBytes()
        {
            // High nibble is the sequence and low nibble is MaxNoOfCharacters; for example,
            // sequence 1 with code 5 gives 0x15.
            byte dataLen = (byte)(this.SequenceNumber << 4);
            dataLen |= (byte)this.MaxNoOfCharacters;

            return new byte[] { dataLen };
        }

        public byte SequenceNumber
        {
            get { return sequenceNumber; }
            private set { sequenceNumber = value; }
        }

        public ResultCode MaxNoOfCharacters
        {
            get { return maxNoOfCharacters; }
            private set { maxNoOfCharacters = value; }
        }
    }
}
