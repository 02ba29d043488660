using System;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;

namespace Ixdalin.Dralevo.CommonMilestone.Extensions
{
    /// <summary>
    /// Sends the plug-ins' logs to the host's log: errors and above as errors, the rest as
    /// information, each under its logger's category.
    /// </summary>
    public static class MilestoneLoggingExtensions
    {
        public static ILoggingBuilder AddMilestone(this ILoggingBuilder builder)
        {
            return builder.AddProvider(new MilestoneLoggerProvider());
        }

        private sealed class MilestoneLoggerProvider : ILoggerProvider
        {
            public ILogger CreateLogger(string categoryName) => new MilestoneLogger(categoryName);

            public void Dispose()
            {
            }
        }

        private sealed class MilestoneLogger(string category) : ILogger
        {
            public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;

            public bool IsEnabled(LogLevel logLevel) => logLevel != LogLevel.None;

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
            {
                if (!IsEnabled(logLevel))
                {
                    return;
                }

                var message = formatter(state, exception);
                if (exception != null)
                {
                    message += Environment.NewLine + exception;
                }

                EnvironmentManager.Instance.Log(logLevel >= LogLevel.Error, category, message);
            }
        }
    }
}
