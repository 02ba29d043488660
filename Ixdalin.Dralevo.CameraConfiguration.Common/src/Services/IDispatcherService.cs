using System.Windows.Threading;

namespace Ixdalin.Dralevo.CameraConfiguration.Common.Services;

/// <summary>
/// Runs work on the UI thread.
/// </summary>
public interface IDispatcherService
{
    void Invoke(Action callback, DispatcherPriority priority = DispatcherPriority.Send);

    Task InvokeAsync(Action callback, DispatcherPriority priority = DispatcherPriority.Send);
}
