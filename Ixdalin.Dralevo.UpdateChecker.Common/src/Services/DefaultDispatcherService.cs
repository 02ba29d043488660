using System;
using System.Windows.Threading;

namespace Ixdalin.Dralevo.UpdateChecker.Common.Services
{
    /// <summary>
    /// Default service to use the window dispatcher.
    /// </summary>
    public class DefaultDispatcherService : IDispatcherService
    {
        /// <summary>
        /// Method to run on the dispatcher.
        /// </summary>
        /// <param name="callback">Method callback to run.</param>
        /// <param name="priority">Priority of the runned method.</param>
        public void Invoke(Action callback, DispatcherPriority priority)
        {
            // Runs the callback synchronously on the dispatcher of the current WPF application; it
            // needs a running Application, as Application.Current is null without one.
            System.Windows.Application.Current.Dispatcher.Invoke(callback, priority);
        }
    }
}
