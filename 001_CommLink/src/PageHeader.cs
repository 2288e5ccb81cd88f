using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CommLink {
    /// <summary> Represents a Versioned Protocl selector structure. </summary>
    /// <remarks> 	<para>
    /// 			The versioned protocol blocks are as follows:</para>
    /// 			<para>
    /// 			Byte1 - Protocol Version - bitmapped for first figure of the version</para>
    /// 			<para>
    /// 			Byte2 - Protocol Selector - bitmapped for second figure of the
    /// 			version</para>
    /// 			<para>
    /// 			Byte3 and 4 - Protocol Type. </para>
    /// 			</remarks>
    public class PageHeader : IBinaryPacket {
        //=================================================================================
        #region Constants
        /// <summary>
        /// the size in bytes of the version protocol. Since it is the only value and it does contains wasted fields, the size is the same as the sum of the fields.
        /// </summary>
        public const int HeaderLength = 4;
        /// <summary>
        /// the size in bytes of the Selector in this protocol.  Since it is at the end no need to has the size. We know exactly where it ends.
        /// </summary>
        public const int FlagSize = 2;
        /// <summary>
        ///  The size of the full fixed size protocol: size = version + selector
        /// </summary>
        public const int KeyLength = 4;
        #endregion

        /// <summary> Protocol version. </summary>
        private byte protocolVersion;
        /// <summary> The selector revision field. </summary>
        private byte selectorRevision;
        /// <summary> The type. </summary>
        private ushort type;

        #region Constructors
        /// <summary> Initializes a new instance of the PageHeader class. </summary>
        /// <exception cref="ArgumentException">
        /// Thrown when either of the parameters are larger then the mask.
        /// </exception>
        public PageHeader( byte protocolVersion, byte selectorRevision, ushort type )
            : base() {
            // Both version bytes are limited to 0 to 15, so each fits in four bits even though
            // ToBytes writes each as a whole byte.
            if( protocolVersion > 15 )
                throw new ArgumentException( "protocol version=" + protocolVersion + " must be between [0,15]" );
            if( selectorRevision > 15 )
                throw new ArgumentException( "protocol selector version=" + selectorRevision + " must be between [0,15]" );

            this.protocolVersion = protocolVersion;
            this.selectorRevision = selectorRevision;
            this.type = type;
        }
        #endregion

        #region Methods
        /// <summary> Gets the bytes. </summary>
        /// <returns> The bytes. </returns>
        public byte[] ToBytes() {
            // Four bytes result: the two version bytes followed by the two bytes ByteConverter
            // gives for the ushort; the byte order depends on ByteConverter.
            List<byte> c = new List<byte>( PageHeader.HeaderLength );
            c.Add( protocolVersion );
            c.Add( selectorRevision );
            c.AddRange( ByteConverter.GetBytes( type ) );
            return c.ToArray();
        }
        #endregion

        #region Properties

        /// <summary> Gets the protocol version. </summary>
        /// <value> The protocol version. </value>
        public byte MajorVersion {
            get { return protocolVersion; }
        }

        /// <summary> Gets the selector revision. </summary>
        /// <value> The selector revision. </value>
        public byte MinorVersion {
            get { return selectorRevision; }
        }

        /// <summary> Gets the type. </summary>
        /// <value> The type. </value>
        public ushort PayloadLength {
            // This property returns the type field given to the constructor, not a length worked
            // out from any payload.
            get { return type; }
        }
        #endregion
    }
}
