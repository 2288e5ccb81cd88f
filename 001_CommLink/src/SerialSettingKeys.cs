/*
 * Holds the text keys for serial-link settings, and before SettingNames is first read builds a
 * read-only list of eight names fetched from Strings by number.
 */
using System.IO.Ports;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Win32;

namespace CommLink
{
	public class SerialSettingKeys
	{
		public const string ComPortKey = "COM_PORT";

		public const string FtdiSerialNumberPrefixKey = "FTDI_SERIAL_NUMBER_PREFIX";

		public const string FtdiBaudRateKey = "FTDI_BAUD_RATE";

		public const string FtdiDataBitsKey = "FTDI_DATA_BITS";

		public const string FtdiStopBitsKey = "FTDI_STOP_BITS";

		public const string FtdiParityKey = "FTDI_PARITY";

		public const string FtdiFlowControlKey = "FTDI_FLOW_CONTROL";

		public const string FtdiReadTimeoutMsKey = "FTDI_READ_TIMEOUT_MS";

		public const string FtdiWriteTimeoutMsKey = "FTDI_WRITE_TIMEOUT_MS";

		/// <summary>
		/// Filled once by the static constructor; the wrapper rejects adds and removes.
		/// </summary>
		public static ReadOnlyCollection<string> SettingNames;

		static SerialSettingKeys()
		{
			List<string> strs = new List<string>()
			{
				Strings.Get(5242),
				Strings.Get(5293),
				Strings.Get(5322),
				Strings.Get(5351),
				Strings.Get(5380),
				Strings.Get(5403),
				Strings.Get(5438),
				Strings.Get(5479)
			};
			// AsReadOnly wraps strs rather than copying it, but strs stays local, so the names
			// can't change after this.
			SerialSettingKeys.SettingNames = strs.AsReadOnly();
		}
	}
}
