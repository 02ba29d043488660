/*
 * Serializable container holding one settable raw byte array payload.
 */
using System;

namespace FenmeFen.Background
{
    [Serializable]
    public class VCDData
    {
        public byte[] RawData { get; set; }
    }
}
