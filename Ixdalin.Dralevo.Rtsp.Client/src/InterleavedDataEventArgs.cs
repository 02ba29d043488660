namespace Ixdalin.Dralevo.Rtsp.Client
{
    using Ixdalin.Dralevo.Rtsp;
    using System;

    /// <summary>
    /// Interleaved data <see cref="EventArgs"/>
    /// </summary>
    public class InterleavedDataEventArgs : EventArgs
    {
        public InterleavedDataEventArgs(byte channel, byte[] data)
        {
            Channel = channel;
            Data = data;
        }

        /// <summary>
        /// Gets the interleaved data channel.
        /// </summary>
        public byte Channel { get; }

        /// <summary>
        /// Gets <see cref="Byte"/> array of interleaved data.
        /// </summary>
        public byte[] Data { get; }

        /// <summary>
        /// Gets <see cref="Byte"/> array of RTP data.
        /// </summary>
        public byte[] RtpData
        {
            // Copies into a new array on every access. Callers should keep the result rather than
            // reading it repeatedly.
            get
            {
                // The first 4 bytes are the interleaved frame header. A 1404-byte frame yields
                // 1400 payload bytes. A frame of 4 bytes or fewer yields an empty array.
                if (Data.Length <= 4)
                {
                    return [];
                }

                var data = new byte[Data.Length - 4];

                Array.Copy(Data, 4, data, 0, data.Length);

                return data;
            }
        }
    }
}
