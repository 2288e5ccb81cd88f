/*
 * Both types just forward a message and optional cause to Exception, so catching
 * PacketFormatException also catches InternalAppException.
 */
using System;

namespace CommLink {
    public class PacketFormatException : Exception {
        public PacketFormatException(string message, Exception innerException) : base(message, innerException) {
        }

        public PacketFormatException(string message) : base(message) {
        }
    }

    /// <summary>
    /// Being internal, outside assemblies can see this only as PacketFormatException.
    /// </summary>
    internal class InternalAppException : PacketFormatException {
        public InternalAppException(string message, Exception innerException) : base(message, innerException) {
        }

        public InternalAppException(string message) : base(message) {
        }
    }
}
