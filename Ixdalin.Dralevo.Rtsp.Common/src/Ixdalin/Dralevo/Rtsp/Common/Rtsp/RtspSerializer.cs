/*
 * Converts RTSP messages between wire text and typed Message objects, in both directions.
 * Deserialize splits the text at the blank line and parses the start line according to T. It maps
 * each header name to a Header property through reflection, converts the value with the
 * StringToTypeConverters table or Convert.ChangeType, then builds the body from Content-Type and
 * passes all three to T's constructor. TryDeserialize cuts one complete message out of stream text
 * before handing it to Deserialize. Serialize writes the start line, CSeq, the other non-null
 * headers, a blank line and the body, and uses the same name mapping and converter tables, so a
 * new header type needs an entry in each table.
 */
using Ixdalin.Dralevo.Rtsp.Common.Attributes;
using Ixdalin.Dralevo.Rtsp.Common.Base;
using Ixdalin.Dralevo.Rtsp.Common.Exceptions;
using Ixdalin.Dralevo.Rtsp.Common.Extensions;
using Ixdalin.Dralevo.Rtsp.Common.Requests;
using Ixdalin.Dralevo.Rtsp.Common.Responses;
using Ixdalin.Dralevo.Rtsp.Server;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace Ixdalin.Dralevo.Rtsp.Common.Rtsp
{
    public static class RtspSerializer
    {
        /// <summary>
        /// Built once when the class is first used, from every public property of Header, keyed by
        /// wire name. Lookups use the default ordinal comparer, so header names must match in case
        /// exactly. Two properties with the same wire name would make Add throw during type
        /// initialization.
        /// </summary>
        private static readonly Dictionary<string, PropertyInfo> RtspNameMapping = FillRtspNameMapping();

        /// <summary>
        /// Parsers for header types that Convert.ChangeType cannot handle. Nullable types are
        /// unwrapped before the lookup, so bool? uses the bool entry.
        /// </summary>
        private static readonly Dictionary<Type, Converter<string, object>> StringToTypeConverters = new Dictionary<Type, Converter<string, object>>
            {
                { typeof(bool), s => ParseBoolean(s) },
                { typeof(TimeRange), ParseRange },
                { typeof(Session), ParseSession },
                { typeof(Transport), ParseTransport },
                { typeof(DigestAuthorizationRequest), ParseDigestAuthorizationRequest },
                { typeof(DigestWwwAuthenticateResponse), ParseDigestWwwAuthenticateResponse }
        };

        /// <summary>
        /// Keyed by exact runtime or property type. Types with no entry are written with
        /// invariant-culture string formatting. RequestLine and StatusLine appear only here because
        /// their parsing is called directly rather than through a table.
        /// </summary>
        private static readonly Dictionary<Type, Converter<object, string>> TypeToStringConverters = new Dictionary<Type, Converter<object, string>>
            {
                { typeof(bool), t => StringifyBoolean((bool)t)},
                { typeof(TimeRange), t => StringifyRange((TimeRange)t) },
                { typeof(RequestLine), t => StringifyRequestLine((RequestLine)t) },
                { typeof(Session), t => StringifySession((Session)t) },
                { typeof(StatusLine), t => StringifyStatusLine((StatusLine)t) },
                { typeof(Transport), t => StringifyTransport((Transport)t) },
                { typeof(DigestAuthorizationRequest), t => StringifyDigestAuthorizationRequest((DigestAuthorizationRequest)t) },
                { typeof(DigestWwwAuthenticateResponse), t => StringifyDigestWwwAuthenticateResponse((DigestWwwAuthenticateResponse)t) }
        };

        /// <summary>
        /// The space is part of the separator, so a header written as "CSeq:1" does not split into
        /// two parts and is rejected.
        /// </summary>
        private const string KeyValueSeparator = ": ";

        private const string LineSeparator = "\r\n";

        /// <summary>
        /// Optional: when it is null, headers with no matching Header property are dropped without
        /// a trace.
        /// </summary>
        public static ILogger Logger { get; set; }

        private static Dictionary<string, PropertyInfo> FillRtspNameMapping()
        {
            Dictionary<string, PropertyInfo> mapping = new Dictionary<string, PropertyInfo>();
            foreach (PropertyInfo headerPropertyInfo in typeof(Header).GetProperties())
            {
                string name = GetRtspPropertyNameOrDefault(headerPropertyInfo);
                // Add throws on a duplicate wire name; see the field above.
                mapping.Add(name, headerPropertyInfo);
            }

            return mapping;
        }

        public static T Deserialize<T>(string rtspString)
            where T : Message
        {
            if (rtspString == null)
            {
                throw new RtspException("rtspString cannot be null");
            }

            // Splits at every blank line, not just the first.
            string[] parts = rtspString.Split(new string[] { LineSeparator + LineSeparator }, StringSplitOptions.None);

            string startAndHeaders = parts[0];
            if (string.IsNullOrWhiteSpace(startAndHeaders))
            {
                throw new RtspException("Rtsp message cannot be empty");
            }

            // If the body itself contains a blank line, parts has more than two entries,
            // bodyString stays empty, and a positive Content-Length then makes ParseBody throw.
            string bodyString = parts.Length == 2 ? parts[1] : string.Empty;

            // Empty lines are dropped. lines[0] always exists here because startAndHeaders held
            // non-whitespace text.
            string[] lines = startAndHeaders.Split(new string[] { LineSeparator }, StringSplitOptions.RemoveEmptyEntries);

            FirstLine firstLine = ParseFirstLine<T>(lines[0]);
            Header header = ParseHeader(lines.Skip(1));
            Body body = ParseBody(header, bodyString);

            object[] args = new object[]
            {
                firstLine,
                header,
                body
            };

            // Relies on the first constructor returned by reflection accepting (FirstLine, Header,
            // Body) in that order; otherwise Invoke throws.
            return (T)typeof(T).GetConstructors().First().Invoke(args);
        }

        /// <summary>
        /// Reads the first whole message of a stream's text: the start line and headers up to the
        /// blank line, then Content-Length characters of body. Returns null with needMoreData set
        /// while the message is not complete; left is the text after the message.
        /// </summary>
        public static T TryDeserialize<T>(string rtspString, out string left, out bool needMoreData)
            where T : Message
        {
            left = rtspString ?? string.Empty;
            // Finds the end of the headers with an ordinal search for the first blank line; until
            // one arrives nothing can be parsed.
            int headerEnd = left.IndexOf(LineSeparator + LineSeparator, StringComparison.Ordinal);
            needMoreData = headerEnd < 0;
            if (needMoreData)
            {
                return null;
            }

            // The body starts after the four characters of the blank line. For example, with
            // headerEnd = 40, bodyStart is 44.
            int bodyStart = headerEnd + (2 * LineSeparator.Length);
            // The pattern requires a preceding CRLF, so it never matches the start line, and it
            // needs exact case and exactly one space. A digit run too large for int makes
            // int.Parse throw OverflowException.
            Match contentLength = Regex.Match(left.Substring(0, headerEnd), @"\r\nContent-Length: (\d+)");
            // With no Content-Length the message ends at the blank line. In the example above,
            // Content-Length: 5 gives messageLength 44 + 5 = 49.
            int messageLength = bodyStart + (contentLength.Success ? int.Parse(contentLength.Groups[1].Value, CultureInfo.InvariantCulture) : 0);
            // Lengths are counted in UTF-16 characters, which is the same unit ParseBody compares.
            needMoreData = left.Length < messageLength;
            if (needMoreData)
            {
                return null;
            }

            string message = left.Substring(0, messageLength);
            // left keeps any text past this message, possibly the start of the next one, for the
            // caller's next call.
            left = left.Substring(messageLength);
            return Deserialize<T>(message);
        }

        private static FirstLine ParseFirstLine<T>(string line)
        {
            // The base Request type accepts any valid method.
            if (typeof(T) == typeof(Request))
            {
                return ParseRequestLine(line);
            }
            else if (typeof(T).IsSubclassOf(typeof(Request)))
            {
                RequestLine requestLine = ParseRequestLine(line);
                // A request subclass must match its method, so parsing a DESCRIBE line as another
                // request type throws.
                if (requestLine.Method.ToRequestType() != typeof(T))
                {
                    throw new RtspException($"Method {requestLine.Method} does not match type {typeof(T).Name}");
                }

                return requestLine;
            }
            else if (typeof(T) == typeof(Response) || typeof(T).IsSubclassOf(typeof(Response)))
            {
                // Responses are not checked against any specific status code.
                return ParseStatusLine(line);
            }
            else
            {
                throw new RtspException($"Type {typeof(T)} is not supported");
            }
        }

        private static Header ParseHeader(IEnumerable<string> lines)
        {
            Header header = new Header();

            foreach (string line in lines)
            {
                // There is no split limit, so a value that itself contains ": " yields more than
                // two pieces and the header is rejected.
                string[] keyValueArray = line.Split(new string[] { KeyValueSeparator }, StringSplitOptions.None);
                if (keyValueArray.Length != 2)
                {
                    throw new RtspException("Header not properly defined: " + line);
                }

                string key = keyValueArray[0];
                string value = keyValueArray[1];

                if (RtspNameMapping.TryGetValue(key, out PropertyInfo property))
                {
                    object propertyValue = ParseHeaderField(value, property.PropertyType);
                    // A repeated header overwrites the value set earlier.
                    property.SetValue(header, propertyValue);
                }
                else
                {
                    if (Logger != null)
                    {
                        LogMessages.RtspSerializerUnexpectedHeader(Logger, line);
                    }
                }
            }

            // uint.MaxValue stands for "not set", so a message that literally sends CSeq:
            // 4294967295 is rejected as well.
            if (header.CSeq == uint.MaxValue)
            {
                throw new RtspException("CSeq value missing");
            }

            return header;
        }

        private static Body ParseBody(Header header, string bodyString)
        {
            // An empty body is accepted only when Content-Length is absent or 0.
            if (string.IsNullOrEmpty(bodyString))
            {
                if (header.ContentLength.HasValue && (header.ContentLength > 0))
                {
                    throw new RtspException("Content-Length greater than 0 provided with empty body");
                }

                return null;
            }

            if ((header.ContentType == null) || !header.ContentLength.HasValue)
            {
                throw new RtspException("Body provided without Content-Type or Content-Length specified");
            }

            // Compares a character count, not a byte count.
            if (header.ContentLength.Value != bodyString.Length)
            {
                throw new RtspException($"Body length {bodyString.Length} does not match Content-Length {header.ContentLength}");
            }

            // Only these two content types produce a body; any other non-empty body throws.
            switch (header.ContentType)
            {
                case "application/sdp":
                    return new SessionDescription(bodyString);
                case "text/parameters":
                    return new ParameterSetter(bodyString);
                default:
                    throw new RtspException("Content-Type not supported");
            }
        }

        private static RequestLine ParseRequestLine(string requestLine)
        {
            // Splits on single spaces, so the line must have exactly three tokens; a doubled space
            // or a space inside the URI fails.
            string[] requestLineParts = requestLine.Split(' ');
            if (requestLineParts.Length != 3)
            {
                throw new RtspException("Request line requires three parts");
            }

            try
            {
                RtspMethod method = GetEnumFromRtspPropertyName<RtspMethod>(requestLineParts[0]);
                // The Uri(string) constructor needs an absolute URI, so a relative path such as
                // "*" or "/x" throws UriFormatException, which becomes an RtspException below.
                Uri uri = new Uri(requestLineParts[1]);
                RtspVersion version = GetEnumFromRtspPropertyName<RtspVersion>(requestLineParts[2]);

                // Catches text that resolves to the Unknown member itself. Text matching no member
                // has already thrown inside GetEnumFromRtspPropertyName.
                if (method == RtspMethod.Unknown)
                {
                    throw new RtspException("Method should not be unknown");
                }

                return new RequestLine(method, uri, version);
            }
            catch (UriFormatException e)
            {
                throw new RtspException("Cannot convert " + requestLineParts[1] + " to an uri", e);
            }
        }

        private static StatusLine ParseStatusLine(string responseLine)
        {
            string[] responseLineParts = responseLine.Split(' ');
            // Tokens after the second, the reason phrase, are ignored, so "RTSP/1.0 200 OK" and
            // "RTSP/1.0 200" parse alike.
            if (responseLineParts.Length < 2)
            {
                throw new RtspException("Status line requires at least two parts");
            }

            RtspVersion version = GetEnumFromRtspPropertyName<RtspVersion>(responseLineParts[0]);
            // Unless a member's attribute name equals the text, "200" falls through to
            // Enum.TryParse as a number and is accepted only if a member has value 200.
            StatusCode status = GetEnumFromRtspPropertyName<StatusCode>(responseLineParts[1]);

            if (status == StatusCode.Unknown)
            {
                throw new RtspException("Status should not be unknown");
            }

            return new StatusLine(version, status);
        }

        private static object ParseHeaderField(string value, Type type)
        {
            // Lets int? and similar header types use the converter or ChangeType path of their
            // underlying type.
            Type underlyingType = Nullable.GetUnderlyingType(type);
            if (underlyingType != null)
            {
                type = underlyingType;
            }

            try
            {
                if (StringToTypeConverters.TryGetValue(type, out Converter<string, object> converter))
                {
                    return converter.Invoke(value);
                }

                // Handles plain types such as string and numbers using the invariant culture.
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is OverflowException || ex is FormatException || ex is ArgumentOutOfRangeException)
            {
                throw new RtspException($"Value {value} cannot be converted to type {type}", ex);
            }
        }

        private static TimeRange ParseRange(string str)
        {
            // The pattern is not anchored. With no match, every group is empty, so unitPart is ""
            // and the else branch throws.
            Regex regex = new Regex(@"(clock|npt)=(\S+)-(\S*)");
            Match match = regex.Match(str);

            string unitPart = match.Groups[1].Value;
            string startPart = match.Groups[2].Value;
            string endPart = match.Groups[3].Value;

            DateTime startUtc;
            DateTime? endUtc;

            if (unitPart == "clock")
            {
                startUtc = DateTimeExtensions.ToDateTimeFromClock(startPart);
                endUtc = endPart.Length > 0 ? (DateTime?)DateTimeExtensions.ToDateTimeFromClock(endPart) : null;
            }
            else if (unitPart == "npt")
            {
                startUtc = DateTimeExtensions.ToDateTimeFromNpt(startPart);
                // For example, "npt=0-" gives the npt start and a null end because the end group
                // is empty.
                endUtc = endPart.Length > 0 ? (DateTime?)DateTimeExtensions.ToDateTimeFromNpt(endPart) : null;
            }
            else
            {
                throw new RtspException("Unexpected specifier " + unitPart);
            }

            // The unit is not kept; StringifyRange always writes clock form, so an npt range is
            // written back as clock.
            return new TimeRange(startUtc, endUtc);
        }

        private static bool ParseBoolean(string str)
        {
            // Only lowercase "yes" and "no" are accepted.
            switch (str)
            {
                case "yes": return true;
                case "no": return false;
                default: throw new RtspException("Could not parse " + str + " as bool");
            }
        }

        private static Session ParseSession(string str)
        {
            // For example, "abc;timeout=60" gives id "abc" and a 60-second timeout. Parts after
            // the second are ignored.
            string[] parts = str.Split(new char[] { ';' });
            string id = parts[0];
            TimeSpan? timeout = null;
            if (parts.Length > 1)
            {
                string timeoutPart = parts[1];
                // Takes everything after the first eight characters as the seconds value without
                // comparing the key. A part shorter than eight characters throws
                // ArgumentOutOfRangeException, which ParseHeaderField wraps.
                string timeoutStr = timeoutPart.Substring("timeout=".Length, timeoutPart.Length - "timeout=".Length);
                double seconds = double.Parse(timeoutStr, CultureInfo.InvariantCulture);
                timeout = TimeSpan.FromSeconds(seconds);
            }

            return new Session(id, timeout);
        }

        private static Transport ParseTransport(string str)
        {
            // For example, "RTP/AVP/TCP;unicast;interleaved=0-1" gives specifier "RTP/AVP/TCP",
            // delivery "unicast" and channels 0 to 1.
            string[] parts = str.Split(new char[] { ';' });
            string specifier = parts[0];
            string delivery = string.Empty;
            byte start = byte.MaxValue;
            byte end = byte.MaxValue;
            bool defined = false;
            foreach (string s in parts.Skip(1))
            {
                if (s == "unicast" || s == "multicast")
                {
                    delivery = s;
                }
                else if (s.StartsWith("interleaved=", StringComparison.InvariantCulture))
                {
                    string interleavedStr = s.Substring("interleaved=".Length, s.Length - "interleaved=".Length);
                    // Numbers after the second are ignored. A channel above 255 makes byte.Parse
                    // throw OverflowException, which ParseHeaderField wraps.
                    string[] numbers = interleavedStr.Split('-');
                    if (numbers.Length < 2)
                    {
                        throw new RtspException("Transport interleaved parameter requires a channel range: " + s);
                    }

                    start = byte.Parse(numbers[0], CultureInfo.InvariantCulture);
                    end = byte.Parse(numbers[1], CultureInfo.InvariantCulture);
                    defined = true;
                }
                else
                {
                    // Any parameter other than the delivery mode and interleaved rejects the whole
                    // header, including an empty one from ";;".
                    throw new RtspException("Unexpected transport parameter " + s);
                }
            }

            if (!defined)
            {
                throw new RtspException("Transport missing interleaved parameter");
            }

            // Every parsed transport is TCP interleaved; StringifyTransport casts back to
            // TcpTransport on that basis.
            return new TcpTransport(specifier, delivery, start, end);
        }

        private static DigestAuthorizationRequest ParseDigestAuthorizationRequest(string str)
        {
            string username = string.Empty;
            string realm = string.Empty;
            string nonce = string.Empty;
            string uri = string.Empty;
            string qop = string.Empty;
            string cnonce = string.Empty;
            string response = string.Empty;
            string opaque = string.Empty;
            string nc = string.Empty;

            // Drops the first seven characters, the length of the scheme and space, without
            // comparing them, so Serialize's "Digest " prefix is skipped as well. Splitting on
            // commas breaks a quoted value that contains a comma.
            string[] parts = str.Substring("DIGEST ".Length, str.Length - "DIGEST ".Length).Split(new char[] { ',' });
            char[] trimValue = new char[] { ' ', '\"' };

            foreach (string part in parts)
            {
                // The split stops at the first '=', so values containing '=' stay whole. Unknown
                // keys and parts without '=' are ignored.
                string[] keyValueStrings = part.Trim().Split(new char[] { '=' }, 2);
                if (keyValueStrings.Length == 2)
                {
                    switch (keyValueStrings[0])
                    {
                        case "username":
                            username = keyValueStrings[1].Trim(trimValue);
                            break;
                        case "realm":
                            realm = keyValueStrings[1].Trim(trimValue);
                            break;
                        case "nonce":
                            nonce = keyValueStrings[1].Trim(trimValue);
                            break;
                        case "uri":
                            uri = keyValueStrings[1].Trim(trimValue);
                            break;
                        case "qop":
                            qop = keyValueStrings[1].Trim(trimValue);
                            break;
                        case "cnonce":
                            cnonce = keyValueStrings[1].Trim(trimValue);
                            break;
                        case "response":
                            response = keyValueStrings[1].Trim(trimValue);
                            break;
                        case "opaque":
                            opaque = keyValueStrings[1].Trim(trimValue);
                            break;
                        case "nc":
                            nc = keyValueStrings[1].Trim(trimValue);
                            break;
                        default:
                            break;
                    }
                }
            }

            // Throws only when every field is empty; a single recognized field is enough to
            // continue.
            if (string.IsNullOrEmpty(username) && string.IsNullOrEmpty(realm) && string.IsNullOrEmpty(nonce) && string.IsNullOrEmpty(uri)
                && string.IsNullOrEmpty(qop) && string.IsNullOrEmpty(cnonce) && string.IsNullOrEmpty(response) && string.IsNullOrEmpty(nc)
                && string.IsNullOrEmpty(opaque))
            {
                throw new RtspException("Authorization missing parameters");
            }

            try
            {
                // nc is eight hex digits (RFC 2617), as the digest hashes it. For example
                // "0000000a" becomes 10, and Stringify writes it back the same way.
                return new DigestAuthorizationRequest(username, realm, nonce, uri, qop, uint.Parse(nc, NumberStyles.HexNumber, CultureInfo.InvariantCulture), cnonce, response, opaque);
            }
            catch (Exception ex) when (ex is ArgumentNullException || ex is OverflowException || ex is FormatException)
            {
                // A missing nc is an empty string, which uint.Parse rejects with FormatException,
                // so nc is effectively required. The inner exception is not attached.
                throw new RtspException("Authorization parameters could not be parsed");
            }
        }

        private static DigestWwwAuthenticateResponse ParseDigestWwwAuthenticateResponse(string str)
        {
            string realm = string.Empty;
            string nonce = string.Empty;
            string qop = string.Empty;
            string opaque = string.Empty;

            // Uses the same prefix skipping and comma splitting as
            // ParseDigestAuthorizationRequest.
            string[] parts = str.Substring("DIGEST ".Length, str.Length - "DIGEST ".Length).Split(new char[] { ',' });
            char[] trimValue = new char[] { ' ', '\"' };

            foreach (string part in parts)
            {
                string[] keyValueStrings = part.Trim().Split(new char[] { '=' }, 2);
                if (keyValueStrings.Length == 2)
                {
                    switch (keyValueStrings[0])
                    {
                        case "realm":
                            realm = keyValueStrings[1].Trim(trimValue);
                            break;
                        case "nonce":
                            nonce = keyValueStrings[1].Trim(trimValue);
                            break;
                        case "qop":
                            qop = keyValueStrings[1].Trim(trimValue);
                            break;
                        case "opaque":
                            opaque = keyValueStrings[1].Trim(trimValue);
                            break;
                        default:
                            break;
                    }
                }
            }

            // As with Authorization, any one of the four fields being present is enough.
            if (string.IsNullOrEmpty(realm) && string.IsNullOrEmpty(nonce) && string.IsNullOrEmpty(opaque) && string.IsNullOrEmpty(qop))
            {
                throw new RtspException("WWW-Authenticate missing parameters");
            }

            try
            {
                // The constructor takes qop before nonce, unlike the order in the header text.
                return new DigestWwwAuthenticateResponse(realm, qop, nonce, opaque);
            }
            catch (Exception ex) when (ex is ArgumentNullException || ex is OverflowException || ex is FormatException)
            {
                throw new RtspException("WWW-Authenticate parameters could not be parsed");
            }
        }

        private static T GetEnumFromRtspPropertyName<T>(string propertyName)
            where T : struct, Enum
        {
            FieldInfo[] fields = typeof(T).GetFields();

            // Prefers the member whose RtspPropertyName attribute matches the text exactly, such
            // as a version string.
            FieldInfo field = fields.FirstOrDefault(f =>
            {
                RtspPropertyNameAttribute attribute = f.GetCustomAttribute<RtspPropertyNameAttribute>();
                return attribute != null && attribute.Name == propertyName;
            });

            // With no attribute match, the text is parsed as a member name or number,
            // case-sensitively. IsDefined then rejects numbers that are not members, such as
            // "999".
            if (Enum.TryParse(field == null ? propertyName : field.Name, out T result) && Enum.IsDefined(typeof(T), result))
            {
                return result;
            }

            throw new RtspException("Value " + propertyName + " cannot be converted to T");
        }

        /// <summary>
        /// Gives the wire name used as the key in RtspNameMapping, so parsing and
        /// GetRtspPropertyNameFromProperty agree on header names.
        /// </summary>
        private static string GetRtspPropertyNameOrDefault(PropertyInfo property)
        {
            RtspPropertyNameAttribute attribute = property.GetCustomAttribute<RtspPropertyNameAttribute>();
            if (attribute != null)
            {
                return attribute.Name;
            }
            else
            {
                return property.Name;
            }
        }

        public static string Serialize<T>(T message)
            where T : Message
        {
            if (message == null)
            {
                throw new RtspException("message cannot be null");
            }

            StringBuilder builder = new StringBuilder();

            builder.Append(StringifyFirstLine(message.FirstLine)).Append(LineSeparator);
            builder.Append(StringifyHeader(message.Header));
            // Content-Length is not computed here; the header value is written as it is, and
            // Deserialize later requires it to equal the body length.
            builder.Append(StringifyBody(message.Body));

            return builder.ToString();
        }

        private static string StringifyFirstLine(FirstLine firstLine)
        {
            // Lookup uses the exact runtime type, so a subclass of RequestLine or StatusLine has
            // no entry and throws.
            if (TypeToStringConverters.TryGetValue(firstLine.GetType(), out Converter<object, string> converter))
            {
                return converter.Invoke(firstLine);
            }
            else
            {
                throw new RtspException($"Type {firstLine.GetType()} is not supported");
            }
        }

        private static string StringifyHeader(Header header)
        {
            StringBuilder builder = new StringBuilder();

            // CSeq is always written first and always written, even when it holds the
            // uint.MaxValue "not set" value that ParseHeader rejects.
            builder.Append(StringifyProperty(typeof(Header).GetProperty(nameof(Header.CSeq)), header.CSeq)).Append(LineSeparator);

            foreach (PropertyInfo property in typeof(Header).GetProperties())
            {
                if (property.Name == nameof(Header.CSeq))
                {
                    continue;
                }

                object value = property.GetValue(header);
                // Only null values are skipped. A non-nullable value-type property boxes to a
                // non-null value and so is always written.
                if (value != null)
                {
                    builder.Append(StringifyProperty(property, value)).Append(LineSeparator);
                }
            }

            return builder.ToString();
        }

        private static string StringifyBody(Body body)
        {
            if (body == null)
            {
                // Even with no body the blank line is needed to end the header block, which is
                // what TryDeserialize searches for.
                return LineSeparator;
            }

            return LineSeparator + body.Content;
        }

        private static string StringifyRequestLine(RequestLine line)
        {
            if (line.Method == RtspMethod.Unknown)
            {
                throw new RtspException("Method has to be a valid value");
            }

            string method = GetRtspPropertyNameFromEnum(line.Method);
            // Uri.ToString gives the unescaped canonical form, which need not match the text
            // originally parsed.
            string uri = line.Uri.ToString();
            string version = GetRtspPropertyNameFromEnum(line.Version);

            return $"{method} {uri} {version}";
        }

        private static string StringifyStatusLine(StatusLine line)
        {
            if (line.StatusCode == StatusCode.Unknown)
            {
                throw new RtspException("StatusCode has to be a valid value");
            }

            string version = GetRtspPropertyNameFromEnum(line.Version);
            // The numeric value becomes the code and the attribute name becomes the reason phrase.
            // For example, a member with value 200 named "OK" yields "<version> 200 OK".
            int code = (int)line.StatusCode;
            string description = GetRtspPropertyNameFromEnum(line.StatusCode);

            return $"{version} {code} {description}";
        }

        private static string StringifyProperty(PropertyInfo property, object value)
        {
            string name = GetRtspPropertyNameFromProperty(property);

            Type type = property.PropertyType;
            // Unwrapped so a Nullable header property uses the converter of its underlying type.
            Type underlyingType = Nullable.GetUnderlyingType(type);
            if (underlyingType != null)
            {
                type = underlyingType;
            }

            if (TypeToStringConverters.TryGetValue(type, out Converter<object, string> converter))
            {
                return name + KeyValueSeparator + converter.Invoke(value);
            }
            else
            {
                // Uses the invariant culture so numbers round-trip with ParseHeaderField; for
                // example, 1.5 becomes "1.5", never "1,5".
                return name + KeyValueSeparator + string.Format(CultureInfo.InvariantCulture, "{0}", value);
            }
        }

        private static string StringifyBoolean(bool t)
        {
            if (!t)
            {
                return "no";
            }

            return "yes";
        }

        private static string StringifyRange(TimeRange range)
        {
            string startStr = DateTimeExtensions.ToClockString(range.StartUtc);
            // An open end writes "clock=<start>-", which ParseRange reads back with a null end.
            string endStr = range.EndUtc.HasValue ? DateTimeExtensions.ToClockString(range.EndUtc.Value) : string.Empty;
            return "clock=" + startStr + "-" + endStr;
        }

        private static string StringifySession(Session session)
        {
            if (session.Timeout.HasValue)
            {
                // TotalSeconds is written with the invariant culture, so 90 seconds gives
                // "id;timeout=90", which ParseSession reads back.
                return string.Format(CultureInfo.InvariantCulture, "{0};timeout={1}", session.Id, session.Timeout.Value.TotalSeconds);
            }
            else
            {
                return session.Id;
            }
        }

        private static string StringifyTransport(Transport transport)
        {
            // Any Transport that is not a TcpTransport throws InvalidCastException here.
            var tcp = (TcpTransport)transport;
            // Delivery must be unicast or multicast for the text to parse back. An empty one
            // leaves ";;", an empty parameter that ParseTransport rejects.
            return string.Format("{0};{1};interleaved={2}-{3}", tcp.Specifier, tcp.Delivery, tcp.InterleavedStart, tcp.InterleavedEnd);
        }

        private static string StringifyDigestAuthorizationRequest(DigestAuthorizationRequest digestAuthorizationRequest)
        {
            // Every field is quoted, even when empty. The parser trims the quotes and ignores the
            // field order.
            return "Digest username=" + "\"" + digestAuthorizationRequest.Username + "\", " +
                      "realm=" + "\"" + digestAuthorizationRequest.Realm + "\", " +
                      "nonce=" + "\"" + digestAuthorizationRequest.Nonce + "\", " +
                      "uri=" + "\"" + digestAuthorizationRequest.Uri + "\", " +
                      "qop=" + "\"" + digestAuthorizationRequest.QualityOfProtection + "\", " +
                      string.Format("nc=" + "\"{0:x8}\", ", digestAuthorizationRequest.NonceCount) +
                      "cnonce=" + "\"" + digestAuthorizationRequest.ClientNonce + "\", " +
                      "response=" + "\"" + digestAuthorizationRequest.Response + "\", " +
                      "opaque=" + "\"" + digestAuthorizationRequest.Opaque + "\"";
        }

        private static string StringifyDigestWwwAuthenticateResponse(DigestWwwAuthenticateResponse digestWwwAuthenticateResponse)
        {
            // Field order differs from the constructor's. ParseDigestWwwAuthenticateResponse
            // matches by key, so the order does not matter when reading back.
            return "Digest realm=" + "\"" + digestWwwAuthenticateResponse.Realm + "\", " +
                   "qop=" + "\"" + digestWwwAuthenticateResponse.QualityOfProtection + "\", " +
                   "nonce=" + "\"" + digestWwwAuthenticateResponse.Nonce + "\", " +
                   "opaque=" + "\"" + digestWwwAuthenticateResponse.Opaque + "\"";
        }

        private static string GetRtspPropertyNameFromEnum(Enum e)
        {
            // Looks up the enum field named by the value, then prefers its RtspPropertyName
            // attribute over the member name, mirroring GetEnumFromRtspPropertyName.
            RtspPropertyNameAttribute attribute = e.GetType().GetField(e.ToString()).GetCustomAttribute<RtspPropertyNameAttribute>();
            if (attribute != null)
            {
                return attribute.Name;
            }
            else
            {
                return e.ToString();
            }
        }

        private static string GetRtspPropertyNameFromProperty(PropertyInfo property)
        {
            RtspPropertyNameAttribute attribute = property.GetCustomAttribute<RtspPropertyNameAttribute>();
            if (attribute != null)
            {
                return attribute.Name;
            }
            else
            {
                return property.Name;
            }
        }
    }
}
