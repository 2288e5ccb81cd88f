/*
 * Holds a device reply (device id, free text, confirmation flag, payload bytes and token) as an
 * object whose fields are set once in the constructor and then only read.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace App.Reporting
{
    public class ResponseMessage
    {
        string deviceId; string freeText; bool isConfirmed; byte[] payload; string token;
        /// <summary>
        /// Checks run before any field is set, so a failed check leaves no partial object: null
        /// deviceId, freeText, payload or token throws ArgumentNullException, and an empty token
        /// throws ArgumentException, while an empty deviceId or freeText is accepted.
        /// </summary>
        public ResponseMessage(string deviceId, string freeText, bool isConfirmed, byte[] payload, string token) { if (deviceId == null) throw new System.ArgumentNullException(StringResources.ReadString(6925), StringResources.ReadString(3515)); if (freeText == null) throw new System.ArgumentNullException(StringResources.ReadString(108135), StringResources.ReadString(3515)); if (payload == null) throw new System.ArgumentNullException(StringResources.ReadString(138147), StringResources.ReadString(3515)); if (token == null) throw new System.ArgumentNullException(StringResources.ReadString(138186)); if (string.Empty.Equals(token)) throw new System.ArgumentException(StringResources.ReadString(138243)); this.deviceId = deviceId; this.freeText = freeText; this.isConfirmed = isConfirmed; this.payload = payload; this.token = token; }
        public string DeviceId { get { return deviceId; } }
        public string FreeText { get { return freeText; } }
        public bool IsConfirmed { get { return isConfirmed; } }
        /// <summary>
        /// Returns the same array the constructor stored, so a caller's changes to its bytes show
        /// through this property.
        /// </summary>
        public byte[] Payload { get { return payload; } }
        public string Token { get { return token; } }
    }
}
