/*
 * Declares source-generated logging extension methods on ILogger, called as
 * logger.RtspSerializerUnexpectedHeader(header).
 */
#pragma warning disable SA1601 // Partial elements should be documented
#pragma warning disable SA1649 // File name should match first type name

using Microsoft.Extensions.Logging;

namespace Ixdalin.Dralevo.Rtsp.Server;

internal static partial class LogMessages
{
    /// <summary>
    /// Logs at Information level with event id 0, filling the Header placeholder.
    /// </summary>
    [LoggerMessage(
        EventId = 0,
        Level = LogLevel.Information,
        Message = "Unexpected header: {Header}")]
    public static partial void RtspSerializerUnexpectedHeader(this ILogger logger, string header);
}
