using System;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;

namespace Ixdalin.Dralevo.CommonMilestone.Logging
{
    /// <summary>
    /// Loggers that write to the host's log, with the category as the source; entries of level
    /// Error and above are logged as errors.
    /// </summary>
    public sealed class MilestoneLoggerProvider : ILoggerProvider
    {
        public ILogger CreateLogger(string categoryName) => new MilestoneLogger(categoryName);

        public void Dispose()
        {
        }

        private sealed class MilestoneLogger(string category) : ILogger
        {
            public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;

            public bool IsEnabled(LogLevel logLevel) => logLevel != LogLevel.None;

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
            {
                if (IsEnabled(logLevel))
                {
                    string message = formatter(state, exception) + (exception is null ? "" : Environment.NewLine + exception);
                    EnvironmentManager.Instance.Log(logLevel >= LogLevel.Error, category, message);
                }
            }
        }
    }
}
