/*
 * Declares an internal callback type that takes one byte and returns nothing.
 */
using System.IO.Ports;
using log4net;

namespace CommLink
{
    internal delegate void ByteReadCallback(byte readByte);
}
