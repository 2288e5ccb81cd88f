/*
 * Turns a string-to-string settings dictionary into typed, read-only values used by DeviceCatalog
 * for the serial pattern and connection setup. The constructor checks the key set first, then
 * parses each value once; the properties only return what was stored.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using System.Linq;

namespace CommLink
{
    internal class DeviceSettings
    {
        private string label;
        private uint timeoutMs;
        private byte readRetries;
        private byte writeRetries;
        private byte priority;
        private ushort bufferSize;
        private uint packetLimit;
        private uint pollCount;

        public DeviceSettings(Dictionary<string, string> settings)
        {
            if (settings == null)
               throw new NullReferenceException(Strings.Get(12875));
            // Intersect counts distinct names found in both sets, so all required names must be
            // present and extra keys are ignored; with three required names and a dictionary
            // holding two of them plus other keys, the count is 2 and an ArgumentException
            // follows.
            IEnumerable<string> OK = System.Linq.Enumerable.Intersect(settings.Keys, SerialSettingKeys.SettingNames);
            if (OK.Count() != SerialSettingKeys.SettingNames.Count)
                throw new ArgumentException(Strings.Get(12942));
            
			// A non-numeric value or one out of range, such as 256 for a byte field, is rethrown
			// as PacketFormatException with the parse error kept as its inner exception.
			try {
                 this.label= settings[Strings.Get(5242)];
				 this.timeoutMs= uint.Parse(settings[Strings.Get(5293)]);
				 this.readRetries= byte.Parse(settings[Strings.Get(5322)]);
				 this.writeRetries= byte.Parse(settings[Strings.Get(5351)]);
				 this.priority= byte.Parse(settings[Strings.Get(5380)]);
				 this.bufferSize= ushort.Parse(settings[Strings.Get(5403)]);
				 // These two are parsed in the ushort range, 0 to 65535, before being stored as
				 // uint.
				 this.packetLimit= ushort.Parse(settings[Strings.Get(5438)]);
				 this.pollCount= ushort.Parse(settings[Strings.Get(5479)]);
			}
			catch (Exception e)
			{
                 throw new PacketFormatException(Strings.Get(13039),e);
			}			
        }

        public string Label {
			get { return label; }
		}
	

		public uint TimeoutMs {
			get { return timeoutMs; }
		}
	

		public byte ReadRetries {
			get { return readRetries; }
		}
	

		public byte WriteRetries {
			get { return writeRetries; }
		}
	

		public byte Priority {
			get { return priority; }
		}
	

		public ushort BufferSize {
			get { return bufferSize; }
		}
	

		public uint PacketLimit {
			get { return packetLimit; }
		}
	

		public uint PollCount {
			get { return pollCount; }
		}
    }
}
