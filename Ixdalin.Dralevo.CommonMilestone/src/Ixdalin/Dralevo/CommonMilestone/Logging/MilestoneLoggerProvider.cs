/*
 * Bridges Microsoft.Extensions.Logging to the host's log: the provider makes one logger per
 * category, which keeps only that name and forwards each enabled entry with the category as its
 * source.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;

namespace Ixdalin.Dralevo.CommonMilestone.Services
{
    /// <summary>
    /// Loggers that write to the host's log (EnvironmentManager.Log): warnings and worse as errors,
    /// debug and trace entries only while the host's debug logging is on.
    /// </summary>
    public sealed class MilestoneLoggerProvider : ILoggerProvider
    {
        public ILogger CreateLogger(string categoryName) => new MilestoneLogger(categoryName);

        /// <summary>
        /// Loggers hold no resources, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        private sealed class MilestoneLogger : ILogger
        {
            private readonly string category;

            public MilestoneLogger(string category) => this.category = category;

            /// <summary>
            /// Scopes are not supported; callers get null and scope data is dropped.
            /// </summary>
            public IDisposable? BeginScope<TState>(TState state)
                where TState : notnull => null;

            /// <summary>
            /// Information, Warning, Error and Critical always pass; Debug and Trace pass only
            /// while the host's debug flag is on at the moment of the call.
            /// </summary>
            public bool IsEnabled(LogLevel logLevel) =>
                logLevel != LogLevel.None && (logLevel > LogLevel.Debug || EnvironmentManager.Instance.DebugLoggingEnabled);

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
            {
                if (!this.IsEnabled(logLevel))
                {
                    return;
                }

                var message = formatter(state, exception);
                if (exception != null)
                {
                    // The exception's full text, stack trace included, follows the message on a
                    // new line.
                    message += Environment.NewLine + exception;
                }

                EnvironmentManager.Instance.Log(logLevel >= LogLevel.Warning, this.category, message);
            }
        }
    }
}
