using System;
using System.Collections.Generic;
using System.Linq;

namespace CommLink
{
    /// <summary>
    /// Provides a concrete implementation for the Set Magnetic Cart Operation command;
    /// </summary>
    public class CommLinkSubmitHandler : IPacketCodec
    {
        /// <summary>
        /// Defines the Set Magnecart Configuration packet type.
        /// </summary>
        public byte CommLinkSubmitPacketType
        {
            get { return 0xAB; }
        }

        /// <summary>
        /// Create a Set Magnecart packet.
        /// </summary>
        /// <param name="actionData">The data associated with the packet.</param>
        /// <returns>Returns the set magnecart configuration packet.</returns>
        public IPacketPayload Parse(byte[] actionData)
        {
            // Check the input.
            if (actionData == null) { throw new ArgumentNullException("actionData"); }

            // Only a null argument is rejected here, and every other check on the bytes is left to
            // UserSelectionPacket.Parse.
            UserSelectionPacket packet = UserSelectionPacket.Parse(actionData);
            return packet;
        }

        public bool TryDecode(IPacketPayload pendingRequest,
                              IList<IPacketPayload> cachedUserSelectionPackets,
                              byte[] responseData,
                              out byte[] updatedResponseData)
        {
            // Check the input.
            if (pendingRequest == null) { throw new ArgumentNullException("pendingRequest");}
            if (!(pendingRequest is UserSelectionPacket))
            {
                throw new ArgumentException("pendingRequest.GetType() = " + pendingRequest.GetType().FullName + "; expected = " + typeof(UserSelectionPacket).FullName);
            }
            if (cachedUserSelectionPackets == null) { throw new ArgumentNullException("cachedUserSelectionPackets"); }
            // The merge compares selection counts with exactly one cached packet, so an empty list
            // or several packets are rejected before any decoding. This throws
            // ArgumentNullException although the list itself is not null.
            if (cachedUserSelectionPackets.Count != 1) { throw new ArgumentNullException("cachedFormDataPackets.Count = " + cachedUserSelectionPackets.Count + "; expected = 1"); }
            if (responseData == null){throw new ArgumentNullException("responseData");}

            // Cast the pending packet as the expected type.
            UserSelectionPacket pendingPacket = GetUserSelectionPacket(pendingRequest);

            // The selection bytes are read through the interface, and their length must equal the
            // response length so that every index in the loop is valid in both arrays.
            byte[] formData = pendingRequest.SelectionBytes;

            // Check the input.
            if (formData.Length != responseData.Length)
            {
                throw new ArgumentException("formData.Length = " + formData.Length + "; responseData.Length = " + responseData.Length + ".");
            }

            // Cast the cached packet as the expected type.
            IPacketPayload temPacketObject = cachedUserSelectionPackets.Single();
            UserSelectionPacket cachedUserPacket = GetUserSelectionPacket(temPacketObject);

            // The merge is refused when the pending and cached packets disagree on the number of
            // selections.
            if (pendingPacket.NoOfUserSelections != cachedUserPacket.NoOfUserSelections)
            {
                throw new ArgumentException("pendingPacket.NoOfUserSelections = " + pendingPacket.NoOfUserSelections + "; cachedUserPacket.NoOfUserSelections = " + cachedUserPacket.NoOfUserSelections + ".");
            }

            // Fill in the new response with user selections.
            updatedResponseData = new byte[responseData.Length];
            for (int i = 0; i < formData.Length; ++i)
            {
                // The data from the device and user.
                byte deviceData = responseData[i];
                byte userData = formData[i];

                // Shift the device data.
                deviceData = (byte)(deviceData << 2);

                // Merge the data.
                byte updatedData = (byte)(deviceData | userData);
                updatedResponseData[i] = updatedData;
            }
            // This only ever returns true; every bad input throws instead.
            return true;
        }

        private UserSelectionPacket GetUserSelectionPacket(IPacketPayload packet)
        {
            if (!(packet is UserSelectionPacket))
            {
                throw new ArgumentException("packet.GetType() = " + packet.GetType().FullName + "; expected = " + typeof(UserSelectionPacket).FullName);
            }
            return (UserSelectionPacket)packet;
        }

        public object DecodeObject(byte[] originalInfo)
        {
            if (originalInfo == null) { throw new ArgumentNullException("originalInfo"); }

            // Each byte widens to an int in the range 0 to 255, and Array.Copy performs that
            // widening per element.
            int[] formData = new int[originalInfo.Length];
            Array.Copy(originalInfo, formData, originalInfo.Length);
            return formData;
        }
    }
}
