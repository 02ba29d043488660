/*
 * Turns SDP text into an SdpSession in one forward pass over its lines. Each line is dispatched on
 * its type letter. The latest m= line becomes the current media, and from then on i=, c=, b= and
 * a= lines attach to it instead of the session. Malformed lines of known types throw
 * RtspException, while lines of unknown type or without the x= shape are skipped.
 */
using System.Globalization;
using Ixdalin.Dralevo.Rtsp.Common.Exceptions;

namespace Ixdalin.Dralevo.Rtsp.Common.Sdp;

/// <summary>
/// Parser for SDP messages (RFC 4566).
/// </summary>
public static class SdpParser
{
    private static readonly string[] LineSeparators = ["\r\n", "\n"];

    /// <summary>
    /// Parses from an SDP-formatted string representation.
    /// </summary>
    /// <param name="sdpContent">
    /// An SDP-formatted string representation of an SDP message.
    /// </param>
    /// <returns>
    /// A session description that is represented by an SDP message.
    /// </returns>
    public static SdpSession Parse(string sdpContent)
    {
        if (string.IsNullOrWhiteSpace(sdpContent))
        {
            throw new RtspException("SDP content cannot be null or empty");
        }

        // Blank lines are removed. Trying CRLF before LF keeps carriage returns out of the values
        // when lines end with CRLF.
        var lines = sdpContent.Split(LineSeparators, StringSplitOptions.RemoveEmptyEntries);
        var session = new SdpSession();
        SdpMedia? currentMedia = null;

        foreach (var line in lines)
        {
            // A line such as v or ab=1 has no '=' in second place and is ignored without error.
            if (line.Length < 2 || line[1] != '=')
            {
                continue;
            }

            var type = line[0];
            // Holds everything after the '=' and may be empty: s= yields an empty session name.
            var value = line.Substring(2);

            // Type letters are case-sensitive, and letters with no case have no effect.
            // Single-valued fields such as o=, s= and t= keep the last line seen.
            switch (type)
            {
                case 'v':
                    session.Version = ParseInt(value);
                    break;

                case 'o':
                    session.Origin = ParseOrigin(value);
                    break;

                case 's':
                    session.SessionName = value;
                    break;

                case 'i':
                    // currentMedia is never cleared, so once any m= line has appeared, these lines
                    // all belong to the latest media.
                    if (currentMedia != null)
                    {
                        currentMedia.Title = value;
                    }
                    else
                    {
                        session.SessionInformation = value;
                    }

                    break;

                case 'u':
                    session.Uri = value;
                    break;

                case 'e':
                    session.Email = value;
                    break;

                case 'p':
                    session.Phone = value;
                    break;

                case 'c':
                    var connection = ParseConnection(value);
                    if (currentMedia != null)
                    {
                        currentMedia.Connection = connection;
                    }
                    else
                    {
                        session.Connection = connection;
                    }

                    break;

                case 'b':
                    var bandwidth = ParseBandwidth(value);
                    if (currentMedia != null)
                    {
                        currentMedia.Bandwidths.Add(bandwidth);
                    }
                    else
                    {
                        session.Bandwidths.Add(bandwidth);
                    }

                    break;

                case 't':
                    // Timing always goes to the session, even after an m= line.
                    session.Timing = ParseTiming(value);
                    break;

                case 'a':
                    var attribute = ParseField(value);
                    if (currentMedia != null)
                    {
                        currentMedia.Attributes.Add(attribute);
                    }
                    else
                    {
                        session.Attributes.Add(attribute);
                    }

                    break;

                case 'm':
                    currentMedia = ParseMedia(value);
                    session.MediaDescriptions.Add(currentMedia);
                    break;
            }
        }

        return session;
    }

    private static int ParseInt(string value)
    {
        // Invariant culture with NumberStyles.Integer allows surrounding whitespace and a sign, so
        // -1 parses. Empty text or a value beyond int range fails and throws.
        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var result))
        {
            return result;
        }

        throw new RtspException("Invalid integer value: " + value);
    }

    private static SdpOrigin ParseOrigin(string value)
    {
        // Splitting on single spaces means doubled spaces give empty tokens that shift the fields;
        // tokens past the sixth are ignored.
        var parts = value.Split(' ');
        if (parts.Length < 6)
        {
            throw new RtspException("Invalid origin line: " + value);
        }

        return new SdpOrigin
        {
            Username = parts[0],
            SessionId = parts[1],
            SessionVersion = parts[2],
            NetworkType = parts[3],
            AddressType = parts[4],
            UnicastAddress = parts[5]
        };
    }

    private static SdpConnection ParseConnection(string value)
    {
        var parts = value.Split(' ');
        // A suffix such as /127 on the address stays part of ConnectionAddress, and tokens past
        // the third are ignored.
        if (parts.Length < 3)
        {
            throw new RtspException("Invalid connection line: " + value);
        }

        return new SdpConnection
        {
            NetworkType = parts[0],
            AddressType = parts[1],
            ConnectionAddress = parts[2]
        };
    }

    private static SdpBandwidth ParseBandwidth(string value)
    {
        var parts = value.Split(':');
        // Exactly one colon is required. AS:128 gives type AS and value 128, AS or a:b:c throw
        // here, and AS: throws from ParseInt.
        if (parts.Length != 2)
        {
            throw new RtspException("Invalid bandwidth line: " + value);
        }

        return new SdpBandwidth
        {
            Type = parts[0],
            Value = ParseInt(parts[1])
        };
    }

    private static SdpTiming ParseTiming(string value)
    {
        var parts = value.Split(' ');
        if (parts.Length < 2)
        {
            throw new RtspException("Invalid timing line: " + value);
        }

        return new SdpTiming
        {
            StartTime = parts[0],
            StopTime = parts[1]
        };
    }

    private static SdpField ParseField(string value)
    {
        // Splits at the first colon only: rtpmap:96 H264/90000 gives name rtpmap and value 96
        // H264/90000. A missing colon, or one at index 0, keeps the whole text as the name with a
        // null value.
        var separatorIndex = value.IndexOf(':');
        return separatorIndex > 0
            ? new SdpField { Name = value.Substring(0, separatorIndex), Value = value.Substring(separatorIndex + 1) }
            : new SdpField { Name = value, Value = null };
    }

    private static SdpMedia ParseMedia(string value)
    {
        var parts = value.Split(' ');
        if (parts.Length < 4)
        {
            throw new RtspException("Invalid media line: " + value);
        }

        // At least one format is required. For video 0 RTP/AVP 96 97 the port is 0 and the formats
        // are 96 and 97.
        var media = new SdpMedia
        {
            Type = parts[0],
            Port = ParseInt(parts[1].Split('/')[0]),
            Protocol = parts[2]
        };

        for (var i = 3; i < parts.Length; i++)
        {
            media.Formats.Add(parts[i]);
        }

        return media;
    }
}
