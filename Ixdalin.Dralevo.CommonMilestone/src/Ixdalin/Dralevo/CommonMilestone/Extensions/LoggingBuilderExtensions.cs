using Ixdalin.Dralevo.CommonMilestone.Services;
using Microsoft.Extensions.Logging;

namespace Ixdalin.Dralevo.CommonMilestone.Extensions
{
    /// <summary>
    /// Logging of the plug-ins into the host's log.
    /// </summary>
    public static class LoggingBuilderExtensions
    {
        /// <summary>
        /// Adds a provider that writes each entry to the host's log (<see cref="VideoOS.Platform.EnvironmentManager.Log"/>).
        /// </summary>
        public static ILoggingBuilder AddMilestone(this ILoggingBuilder builder)
        {
            return builder.AddProvider(new MilestoneLoggerProvider());
        }
    }
}
