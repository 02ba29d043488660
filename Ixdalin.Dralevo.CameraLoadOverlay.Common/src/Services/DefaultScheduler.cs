using System;
using System.Timers;

namespace Ixdalin.Dralevo.CameraLoadOverlay.Common.Services
{
    /// <summary>
    /// A <see cref="IScheduler"/> based on <see cref="System.Timers.Timer"/>.
    /// </summary>
    public class DefaultScheduler : IScheduler, IDisposable
    {
        private readonly Timer timer;

        /// <summary>
        /// Creates a new instance of the <see cref="DefaultScheduler"/> class.
        /// </summary>
        public DefaultScheduler()
        {
            // Ticks every 1000 ms until Interval is set.
            this.timer = new Timer(1000);
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so handlers cannot
            // assume the UI thread.
            this.timer.Elapsed += (_, _) => this.Elapsed?.Invoke();
        }

        public event Action Elapsed;

        public double Interval
        {
            get => this.timer.Interval;
            set => this.timer.Interval = value;
        }

        public void Start() => this.timer.Start();

        /// <summary>
        /// Stop only pauses the timer. A later Start resumes it.
        /// </summary>
        public void Stop() => this.timer.Stop();

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            this.timer.Dispose();
        }
    }
}
