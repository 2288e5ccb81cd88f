namespace CommLink
{
    /// <summary>
    /// Writes frames to a device in the form MessageReader reads: the payload length, then the
    /// bytes of FrameCodec.Encode.
    /// </summary>
    internal class MessageWriter
    {
        private IDevice device;

        public MessageWriter(IDevice device)
        {
            if (device == null) throw new System.ArgumentNullException("device");
            this.device = device;
        }

        public void Write(Frame frame)
        {
            if (frame == null) throw new System.ArgumentNullException("frame");

            byte[] encoded = FrameCodec.Encode(frame);
            byte[] data = new byte[encoded.Length + 1];
            // Frame allows at most 255 payload bytes, so the length fits in the byte.
            data[0] = (byte)frame.Payload.Length;
            System.Array.Copy(encoded, 0, data, 1, encoded.Length);
            device.WriteBytes(data);
        }
    }
}
