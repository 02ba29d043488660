/*
 * Declares source-generated ILogger extension methods for the RTSP client, each with a fixed event
 * id, level and message template; the generator supplies the bodies of these partial declarations.
 * Connection and session lifecycle events log at Information, authentication failure at Warning,
 * and connection errors at Error.
 */
namespace Ixdalin.Dralevo.Rtsp.Client;

using System;
using Microsoft.Extensions.Logging;

internal static partial class LogMessages
{
    /// <summary>
    /// The {ServerUri} placeholder is filled from the parameter whose name matches it.
    /// </summary>
    [LoggerMessage(
        EventId = 1,
        Level = LogLevel.Information,
        Message = "Connecting to RTSP server at {ServerUri}")]
    public static partial void ClientConnecting(this ILogger logger, Uri serverUri);

    [LoggerMessage(
        EventId = 2,
        Level = LogLevel.Information,
        Message = "Connected to RTSP server at {ServerUri}")]
    public static partial void ClientConnected(this ILogger logger, Uri serverUri);

    [LoggerMessage(
        EventId = 3,
        Level = LogLevel.Information,
        Message = "Disconnected from RTSP server")]
    public static partial void ClientDisconnected(this ILogger logger);

    [LoggerMessage(
        EventId = 4,
        Level = LogLevel.Information,
        Message = "Session established with ID: {SessionId}")]
    public static partial void SessionEstablished(this ILogger logger, string sessionId);

    [LoggerMessage(
        EventId = 5,
        Level = LogLevel.Information,
        Message = "Session closed")]
    public static partial void SessionClosed(this ILogger logger);

    [LoggerMessage(
        EventId = 6,
        Level = LogLevel.Warning,
        Message = "Authentication failed")]
    public static partial void AuthenticationFailed(this ILogger logger);

    /// <summary>
    /// The Exception parameter becomes the log entry's exception rather than a template value, so
    /// the message carries no placeholder for it.
    /// </summary>
    [LoggerMessage(
        EventId = 7,
        Level = LogLevel.Error,
        Message = "Connection error occurred")]
    public static partial void ConnectionError(this ILogger logger, Exception exception);
}
