/*
 * Starts an external process and reports success as a bool, logging Win32 start failures instead
 * of throwing; other exception types still propagate.
 */
using Microsoft.Extensions.Logging;
using System.ComponentModel;
using System.Diagnostics;

namespace Ixdalin.Dralevo.UpdateChecker.Common.Services
{
    public class DefaultProcessService : IProcessService
    {
        private ILogger<DefaultProcessService> _logger;

        public DefaultProcessService(ILogger<DefaultProcessService> logger)
        {
            _logger = logger;
        }

        public bool Start(ProcessStartInfo processStartInfo)
        {
            try
            {
                // The returned handle, which can be null, is disposed at once; this releases only
                // the handle and does not stop the started process.
                Process.Start(processStartInfo)?.Dispose();
            }
            catch (Win32Exception ex)
            {
                // Doubled braces in the interpolated string leave a literal {Message} placeholder
                // for structured logging.
                _logger.LogError($"Process failed: {{Message}}", ex.Message);
                return false;
            }
            return true;
        }
    }
}
