using System;

namespace Ixdalin.Dralevo.CameraLoadOverlay.Common.Services
{
    /// <summary>
    /// Raises <see cref="Elapsed"/> every <see cref="Interval"/> milliseconds between <see cref="Start"/> and <see cref="Stop"/>.
    /// </summary>
    public interface IScheduler
    {
        event Action Elapsed;

        double Interval { get; set; }

        void Start();

        void Stop();
    }
}
