using System.Globalization;
using Ixdalin.Dralevo.Rtsp.Common.Exceptions;

namespace Ixdalin.Dralevo.Rtsp.Common.Extensions;

/// <summary>
/// The time forms of the Range field (RFC 2326 section 3.6 and 3.7).
/// </summary>
public static class DateTimeExtensions
{
    private static readonly string[] ClockFormats = ["yyyyMMdd'T'HHmmss'Z'", "yyyyMMdd'T'HHmmss.FFFFFFF'Z'"];

    /// <summary>
    /// "20261214T123000.250Z" to a UTC time.
    /// </summary>
    public static DateTime ToDateTimeFromClock(this string clock)
    {
        if (DateTime.TryParseExact(clock, ClockFormats, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var result))
        {
            return result;
        }

        throw new RtspException("Invalid clock time " + clock);
    }

    /// <summary>
    /// Normal play time ("12.5" seconds or "h:mm:ss.f") counts from the start of the asset, which
    /// is taken as <see cref="DateTime.MinValue" /> in UTC.
    /// </summary>
    public static DateTime ToDateTimeFromNpt(this string npt)
    {
        string[] parts = npt.Split(':');
        double seconds = 0;
        foreach (string part in parts)
        {
            if (parts.Length > 3 || !double.TryParse(part, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
            {
                throw new RtspException("Invalid npt time " + npt);
            }

            seconds = (seconds * 60) + value;
        }

        return new DateTime(TimeSpan.FromSeconds(seconds).Ticks, DateTimeKind.Utc);
    }

    /// <summary>
    /// A time in clock form, "yyyyMMddTHHmmss.fffZ", in UTC.
    /// </summary>
    public static string ToClockString(this DateTime time) =>
        time.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'.'fff'Z'", CultureInfo.InvariantCulture);
}
