/*
 * Defines byte-backed enumerations of payload type tags and error codes, so each code casts to and
 * from one byte.
 */
namespace Ixdalin.Dralevo.RcpPlusCommandBuilder
{
    /// <summary>
    /// F_FLAG is zero, so an unassigned PayloadTypes value equals it.
    /// </summary>
    public enum PayloadTypes : byte
    {
        F_FLAG = 0x00,
        T_OCTET = 0x01,
        T_WORD = 0x02,
        T_INT = 0x04,
        T_DWORD = 0x08,
        P_OCTET = 0x0C,
        P_STRING = 0x10,
        P_UNICODE = 0x14
    }

    /// <summary>
    /// Casting an unlisted byte such as 0x11 gives an unnamed value without error, so switches need
    /// a default case.
    /// </summary>
    public enum RcpErrors : byte
    {
        /// <summary>
        /// Zero is also the default of an unassigned field.
        /// </summary>
        None = 0x00,
        RCP_ERROR_INVALID_VERSION = 0x10,
        RCP_ERROR_NOT_REGISTERED = 0x20,
        RCP_ERROR_INVALID_CLIENT_ID = 0x21,
        RCP_ERROR_INVALID_METHOD = 0x30,
        RCP_ERROR_INVALID_CMD = 0x40, //!< unknown command
        RCP_ERROR_INVALID_ACCESS_TYPE = 0x50,
        RCP_ERROR_INVALID_DATA_TYPE = 0x60,
        RCP_ERROR_WRITE_ERROR = 0x70,
        RCP_ERROR_PACKET_SIZE = 0x80,      //!< RCP packet is too big
        RCP_ERROR_READ_NOT_SUPPORTED = 0x90,
        RCP_ERROR_INVALID_AUTH_LEVEL = 0xA0,
        RCP_ERROR_INVAILD_SESSION_ID = 0xB0,
        RCP_ERROR_TRY_LATER = 0xC0,
        RCP_ERROR_TIMEOUT = 0xD0,
        RCP_ERROR_NO_LICENCE = 0xE0,
        RCP_ERROR_COMMAND_SPECIFIC = 0xF0,
        RCP_ERROR_ADDRESS_FORMAT = 0xF1,
        RCP_ERROR_NOT_SUPPORTED_ON_THAT_PLATFORM = 0xF2,
        RCP_ERROR_UNKNOWN = 0xFF
    };
}
