/*
 * Builds relative request URIs for rcp+ commands sent over CGI, and turns XML command results back
 * into .NET values. An OpCodes value packs a tag code, a payload type and a direction into one
 * 32-bit number, and OpCodesExtension both packs it and splits it apart. CgiBuilder holds one
 * opcode and turns a payload into text with the formatter that PayloadTypesExtension picks for the
 * opcode's payload type. It then writes the query string, adding session and num parameters when
 * they are set. SetPayload must run before GetRelativeCgiUri for a payload to appear, and
 * GetCommandResult reads the response's type element to choose how to parse the result.
 */
using System;
using System.Buffers.Binary;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

[assembly: CLSCompliantAttribute(true)]
namespace Ixdalin.Dralevo.RcpPlusCommandBuilder
{
    /// <summary>
    /// This constructs the Cgi string for rcp+ 2.0 protocol.
    /// </summary>
    public class CgiBuilder
    {

        #region Constructors

        /// <summary>
        /// Takes an already packed opcode; its payload type byte is only checked later, when
        /// SetPayload or GetRelativeCgiUri calls GetPayloadType.
        /// </summary>
        public CgiBuilder(OpCodes opCode)
        {
            OpCode = opCode;
        }

        public CgiBuilder(ushort tagCode, PayloadTypes payloadType, Direction direction)
        {
            // Packs the three parts into one opcode; for example, tag 0x0a01 with WRITE gives
            // 0x0a01XX01, where XX is the payload type's byte value.
            OpCode = OpCodesExtension.OpCodeFrom(tagCode, payloadType, direction);
        }

        #endregion // Constructors

        #region Properties

        public OpCodes OpCode { get; private set; }

        public uint? SessionId { get; set; }

        public uint? NumId { get; set; }

        /// <summary>
        /// Stays null until SetPayload succeeds; a null or empty value leaves the payload parameter
        /// out of the URI.
        /// </summary>
        public string PayloadString { get; private set; }

        #endregion // Properties

        #region Methods

        public CgiBuilder SetPayload(object payload)
        {
            // Validation needs the exact runtime type, so for T_INT only a boxed uint passes: an
            // int 5 throws ArgumentException, and null throws ArgumentNullException. On any throw,
            // PayloadString keeps its previous value.
            PayloadTypes payloadType = OpCode.GetPayloadType();
            payloadType.ValidateTypeOfObjectOrThrow(payload);

            var toString = payloadType.GetToStringFunc();
            PayloadString = toString(payload);
            // Returns the same builder so the call can chain into GetRelativeCgiUri.
            return this;
        }

        public Uri GetRelativeCgiUri()
        {
            // The tag code prints as four lowercase hex digits, and the payload type and direction
            // print by enum name, e.g. command=0x0a01&type=T_WORD&direction=READ.
            var builder = new StringBuilder("/rcp.xml?")
                .AppendFormat(CultureInfo.InvariantCulture, "command=0x{0:x4}", OpCode.GetTagCode()).Append('&')
                .AppendFormat(CultureInfo.InvariantCulture, "type={0}", OpCode.GetPayloadType().ToString("G")).Append('&')
                .AppendFormat(CultureInfo.InvariantCulture, "direction={0}", OpCode.GetDirection());

            // sessionid and num are appended in decimal only when set, so an unset one is left out
            // rather than sent empty.
            if (SessionId.HasValue)
            {
                builder.Append('&').AppendFormat(CultureInfo.InvariantCulture, "sessionid={0}", SessionId);
            }

            if (NumId.HasValue)
            {
                builder.Append('&').AppendFormat(CultureInfo.InvariantCulture, "num={0}", NumId);
            }

            if (!string.IsNullOrEmpty(PayloadString))
            {
                builder.Append('&').AppendFormat(CultureInfo.InvariantCulture, "payload={0}", Uri.EscapeDataString(PayloadString));
            }

            // The payload is URL escaped, so a P_STRING containing '&', '=', '%' or spaces stays
            // one parameter value.
            return new Uri(builder.ToString(), UriKind.Relative);
        }

        #endregion // Methods
    }

    public static class OpCodesExtension
    {
        #region Methods

        public static PayloadTypes GetPayloadType(this OpCodes opCode)
        {
            // Bits 8 to 15 hold the payload type; a byte value not defined in PayloadTypes throws
            // ArgumentOutOfRangeException carrying that number.
            var result = (byte)(((uint)opCode & 0x0000ff00) >> 8);
            if (!Enum.IsDefined(typeof(PayloadTypes), result))
            {
                throw new ArgumentOutOfRangeException(result.ToString(CultureInfo.InvariantCulture));
            }
            return (PayloadTypes)result;
        }

        public static ushort GetTagCode(this OpCodes opCode)
        {
            // The upper 16 bits are the tag code, and the shift discards the rest, so 0x0a010301
            // gives 0x0a01.
            return (ushort)((uint)opCode >> 16);
        }

        public static Direction GetDirection(this OpCodes opCode)
        {
            // Only bit 0 is read, so bits 1 to 7 are ignored and the result is always READ or
            // WRITE.
            var result = (byte)((uint)opCode & 0x00000001);
            if (!Enum.IsDefined(typeof(Direction), result))
            {
                throw new ArgumentOutOfRangeException(result.ToString(CultureInfo.InvariantCulture));
            }
            return (Direction)result;
        }

        public static OpCodes OpCodeFrom(ushort tagCode, PayloadTypes payloadType, Direction rw)
        {
            // Does the inverse of the three getters: the tag goes in bits 16 to 31, the payload
            // type in bits 8 to 15 and the direction in bit 0.
            return (OpCodes)(((uint)tagCode << 16) | ((uint)payloadType << 8) | (uint)rw);
        }

        #endregion // Methods
    }

    public static class PayloadTypesExtension
    {
        #region Methods

        /// <summary>
        /// Each payload type maps to one CLR type, which ValidateTypeOfObjectOrThrow compares
        /// against; P_STRING and P_UNICODE share string and differ only in how they are encoded.
        /// </summary>
        public static Type ToType(this PayloadTypes pType)
        {
            switch (pType)
            {
                case PayloadTypes.F_FLAG:
                    return typeof(bool);

                case PayloadTypes.T_OCTET:
                    return typeof(byte);

                case PayloadTypes.T_WORD:
                    return typeof(ushort);

                case PayloadTypes.T_INT:
                    return typeof(uint);

                case PayloadTypes.T_DWORD:
                    return typeof(ulong);

                case PayloadTypes.P_OCTET:
                    return typeof(byte[]);

                case PayloadTypes.P_STRING:
                    return typeof(string);

                case PayloadTypes.P_UNICODE:
                    return typeof(string);

                default:
                    throw new ArgumentOutOfRangeException("pType");
            }
        }

        public static void ValidateTypeOfObjectOrThrow(this PayloadTypes pType, object o)
        {
            if (o == null)
            {
                throw new ArgumentNullException("o");
            }

            // Compares for exact type equality, not assignability, so no numeric widening or
            // conversion is attempted.
            if (o.GetType() != pType.ToType())
            {
                throw new ArgumentException(string.Format("Type of argument ({0}) does not math the required payload type ({1})!",
                    o.GetType(), pType.ToType()));
            }
        }

        public static Func<object, string> GetToStringFunc(this PayloadTypes pType)
        {
            var iCulture = CultureInfo.InvariantCulture;

            switch (pType)
            {
                case PayloadTypes.F_FLAG:
                    return (v) =>
                    {
                        pType.ValidateTypeOfObjectOrThrow(v);
                        // A flag is sent as 0x1 for true and 0x0 for false.
                        return string.Format(iCulture, "0x{0:X1}", ((bool)v)==true ? 1:0);
                    };

                case PayloadTypes.T_OCTET:
                case PayloadTypes.T_WORD:
                case PayloadTypes.T_INT:
                case PayloadTypes.T_DWORD:
                    return (v) =>
                    {
                        pType.ValidateTypeOfObjectOrThrow(v);
                        // The integer types are formatted as plain decimal, so a ushort 513
                        // becomes 513.
                        return string.Format(iCulture, "{0:d}", v);
                    };

                case PayloadTypes.P_OCTET:
                    return (v) =>
                    {
                        pType.ValidateTypeOfObjectOrThrow(v);
                        byte[] bytes = (byte[])v;
                        // Each byte becomes two lowercase hex digits after one 0x prefix, so
                        // {0x0a, 0xff} gives 0x0aff and an empty array gives just 0x.
                        return "0x" + string.Join("", bytes.Select(x => string.Format(iCulture, "{0:x2}", x)));
                    };

                case PayloadTypes.P_STRING:
                    return (v) =>
                    {
                        pType.ValidateTypeOfObjectOrThrow(v);
                        // The string is passed through unchanged; GetRelativeCgiUri does the
                        // escaping.
                        return (string)v;
                    };

                case PayloadTypes.P_UNICODE:
                    return (v) =>
                    {
                        pType.ValidateTypeOfObjectOrThrow(v);
                        // Encoding.Unicode yields two bytes per UTF-16 code unit, and BlockCopy
                        // regroups those bytes into one 16-bit value per code unit.
                        byte[] bytes = Encoding.Unicode.GetBytes((string)v);
                        ushort[] useBytes = new ushort[bytes.Length / 2];
                        Buffer.BlockCopy(bytes, 0, useBytes, 0, Buffer.ByteLength(bytes));
                        Array.ForEach(useBytes, x => x = BinaryPrimitives.ReverseEndianness(x));
                        // Each value is written as four lowercase hex digits under a single 0x
                        // prefix, and a trailing 0000 ends the string, the same terminator at
                        // which PUnicodeToString stops.
                        return "0x" + string.Join("", useBytes.Select(x => string.Format(iCulture, "{0:x4}", x))) + "0000";
                    };

                default:
                    throw new ArgumentOutOfRangeException("pType");
            }
        }

        public static string PUnicodeToString(string pString)
        {
            // cleanuo
            // remove whitespaces
            var trimmedInput = Regex.Replace(pString, @"\s+", string.Empty);
            // remove 0x
            trimmedInput = Regex.Replace(trimmedInput, @"0x", string.Empty);
            // After whitespace and every 0x are removed, the digits must come in groups of four; a
            // group that isn't hex makes Int32.Parse throw FormatException.
            if (trimmedInput.Length % 4 != 0)
            {
                // unexpected number of bytes, cancel
                throw new ArgumentException("unexpected input string");
            }
            string result = "";
            for (int i = 0; i < trimmedInput.Length; i += 4)
            {
                int enc = Int32.Parse(trimmedInput.Substring(i, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                // A 0000 group ends the string and anything after it is dropped, so 0x0041 0042
                // 0000 0043 gives AB.
                if (enc == 0) break;
                // Each four-digit group is one UTF-16 code unit, so a surrogate pair's two groups
                // join into one character.
                result += (char)enc;
            }
            return result;
        }

        public static byte[] POctetToByteArray(string pOctet)
        {
            // cleanuo
            // remove whitespaces
            var trimmedInput = Regex.Replace(pOctet, @"\s+", string.Empty);
            // remove 0x
            trimmedInput = Regex.Replace(trimmedInput, @"0x", string.Empty);
            // Needs two hex digits per byte; an odd count throws before any parsing.
            if (trimmedInput.Length % 2 != 0)
            {
                // unexpected number of bytes, cancel.
                throw new ArgumentException("unexpected input string");
            }

            var arrayLength = trimmedInput.Length / 2;
            byte[] bytes = new byte[arrayLength];

            for (int i = 0; i < trimmedInput.Length; i += 2)
            {
                // Index i steps by two over the digits, so i / 2 is the byte position; "0aff"
                // fills bytes[0] with 0x0a and bytes[1] with 0xff.
                int enc = Int32.Parse(trimmedInput.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                bytes[i / 2] = (byte)enc; // Care don't right shift it: these are 2 for loops for bashing bytes, not for iterating bits
            }
            return bytes;
        }

        /// <summary>
        /// Checks xml for command result (dec for F_FLAG and numeric payload types, str for the other payload types!) and tries to convert it into respective type.
        /// </summary>
        /// <param name="xml">comand result in xml format encoded as string</param>
        /// <returns>the respective object</returns>
        public static object GetCommandResult(string xml)
        {
            StringReader stringReader = new StringReader(xml);
            // A null XmlResolver keeps the reader from resolving external resources that the
            // response refers to.
            XmlReaderSettings settings = new XmlReaderSettings() { XmlResolver = null };

            using(XmlReader reader = XmlReader.Create(stringReader, settings))
            {
                XmlDocument xDocument = new XmlDocument();
                xDocument.Load(reader);

                // An err element under result takes precedence over any payload. Int32Converter
                // parses its text as decimal or as 0x-prefixed hex, and the cast to byte keeps the
                // low eight bits before the value is wrapped in RcpErrorException.
                var errorNode = xDocument.DocumentElement.SelectSingleNode("/rcp/result/err");
                if (errorNode != null)
                {
                    RcpErrors error = (RcpErrors)(byte)(int)new Int32Converter().ConvertFromString(errorNode.InnerText);
                    throw new RcpErrorException(string.Format("Rpc command failed with error {0}", error), error);
                }

                // The type element's text must be a PayloadTypes member name, or Enum.Parse throws
                // ArgumentException; it decides whether the str or the dec element is read.
                var payloadTypXml = xDocument.DocumentElement.SelectSingleNode("/rcp/type").InnerText;
                var payloadType = (PayloadTypes)Enum.Parse(typeof(PayloadTypes), payloadTypXml);
                var responseStr = xDocument.DocumentElement.SelectSingleNode("/rcp/result/str");
                var responseDec = xDocument.DocumentElement.SelectSingleNode("/rcp/result/dec");

                switch (payloadType)
                {
                    case PayloadTypes.F_FLAG:
                        // Any dec text other than 0 after trimming, such as 1 or 255, maps to
                        // true.
                        return (responseDec.InnerText.Trim() == "0") ? false : true; // <str> does not contain the flag apparently.
                    case PayloadTypes.T_OCTET:
                    case PayloadTypes.T_WORD:
                    case PayloadTypes.T_INT:
                    case PayloadTypes.T_DWORD:
                        // The converter for the mapped type parses the decimal text, so 513 for
                        // T_WORD becomes ushort 513; a value outside the type's range throws.
                        return TypeDescriptor.GetConverter(payloadType.ToType()).ConvertFrom(responseDec.InnerText);

                    case PayloadTypes.P_OCTET:
                        return POctetToByteArray(responseStr.InnerText);

                    case PayloadTypes.P_STRING:
                        return responseStr.InnerText;

                    case PayloadTypes.P_UNICODE:
                        return PUnicodeToString(responseStr.InnerText);

                    default:
                        // A payload type with no case here gives null rather than an exception.
                        return null;
                }
            }
        }

        #endregion // Methods
    }

    #region Modes

    /// <summary>
    /// Direction for hence for the request.
    /// </summary>
    public enum Direction : byte
    {
        /// <summary>
        /// Request to perform a read action.
        /// </summary>
        READ = 0,

        /// <summary>
        /// Request to perform a write action.
        /// </summary>
        WRITE = 1,
    }
}
#endregion // Modes
