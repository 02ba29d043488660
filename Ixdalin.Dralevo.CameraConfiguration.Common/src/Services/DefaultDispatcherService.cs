/*
 * Runs callbacks on the current WPF application's dispatcher, either blocking until they finish or
 * returning an awaitable task, at Send priority unless another priority is passed.
 */
using System.Windows;
using System.Windows.Threading;

namespace Ixdalin.Dralevo.CameraConfiguration.Common.Services;

/// <summary>
/// Each call reads Application.Current anew, so a WPF application must be running.
/// </summary>
public class DefaultDispatcherService : IDispatcherService
{
    /// <inheritdoc/>
    public void Invoke(Action callback, DispatcherPriority priority = DispatcherPriority.Send)
        => Application.Current.Dispatcher.Invoke(callback, priority);

    /// <inheritdoc/>
    public async Task InvokeAsync(Action callback, DispatcherPriority priority = DispatcherPriority.Send)
        => await Application.Current.Dispatcher.InvokeAsync(callback, priority);
}
