namespace Ixdalin.Dralevo.Rtsp.Common.Rtp
{
    /// <summary>
    /// Backed by ushort, so values above 127 such as Invalid, Gap, VersionHeader and Certificate
    /// fit, though the seven-bit payload type field in an RTP header only holds 0 to 127.
    /// </summary>
    public enum WellKnownPayloadTypes : ushort
    {
        /// <summary>
        /// PCMU (G711) Payload Type
        /// </summary>
        G711Mue = 0,

        /// <summary>
        /// PCMA (G711A) Payload Type
        /// </summary>
        G711A = 8,

        /// <summary>
        /// Jpeg Payload Type
        /// </summary>
        JpegVideo = 26,

        /// <summary>
        /// H261 Payload Type
        /// </summary>
        H261 = 31,

        /// <summary>
        /// MPEG2 Payload Type
        /// </summary>
        Mpeg2Video = 32,

        /// <summary>
        /// H263 Video
        /// </summary>
        H263Video = 34,

        /// <summary>
        /// H264 Video
        /// </summary>
        H264Video = 35,

        /// <summary>
        /// Auth interval payload.
        /// </summary>
        AuthInterval = 95,

        /// <summary>
        /// RFC3640: AAC
        /// </summary>
        Mp4aRfc3640 = 96,

        /// <summary>
        /// Stamping data.
        /// </summary>
        Stamping = 97,

        /// <summary>
        /// VCD Title.
        /// </summary>
        Vcd = 98,

        /// <summary>
        /// Numbered just after Vcd, and H265Video follows at 102 in this list.
        /// </summary>
        L1616KHz = 99,

        H265Video = 102,

        /// <summary>
        /// MPEG4 Elementary-Stream V
        /// </summary>
        Mpeg4EsVideo = 110,

        /// <summary>
        /// UTF-8 XML Payload
        /// </summary>
        Xml = 127,

        /// <summary>
        /// Illegal Payload Type
        /// </summary>
        Invalid = 128,

        /// <summary>
        /// Gap, VersionHeader and Certificate sit above Invalid at 128, outside the seven-bit field
        /// range.
        /// </summary>
        Gap = 253,

        VersionHeader = 254,

        Certificate = 255
    }
}
