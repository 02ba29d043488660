using Ixdalin.Dralevo.CommonMilestone.Services;
using Microsoft.Extensions.Logging;

namespace Ixdalin.Dralevo.CommonMilestone.Extensions
{
    public static class LoggingBuilderExtensions
    {
        /// <summary>
        /// Writes the plug-in's log entries to the host's log.
        /// </summary>
        public static ILoggingBuilder AddMilestone(this ILoggingBuilder builder)
        {
            return builder.AddProvider(new MilestoneLoggerProvider());
        }
    }
}
