namespace Ixdalin.Dralevo.CameraLoadOverlay.Common.Models
{
    /// <summary>
    /// Contains load data for a CPU.
    /// </summary>
    public record CpuLoadData
    {
        /// <summary>
        /// Creates a new instance of the <see cref="CpuLoadData"/> class with 0.15 base load, 0.05 encoder load and 0.3 vca load.
        /// </summary>
        public CpuLoadData()
            : this(0.15, 0.05, 0.3)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CpuLoadData"/> class.
        /// </summary>
        /// <param name="baseLoad">The basic system load, e.g. OS, firewall etc.</param>
        /// <param name="encoder">The load for encoding of streams</param>
        /// <param name="vca">The load for video quality analytics</param>
        public CpuLoadData(double baseLoad, double encoder, double vca)
        {
            // The properties stay settable after construction, and record equality uses their
            // current values.
            this.Base = baseLoad;
            this.Encoder = encoder;
            this.Vca = vca;
        }

        public double Base { get; set; }

        public double Encoder { get; set; }

        public double Vca { get; set; }

        /// <summary>
        /// Computed on each read from the current values. For example, the default instance gives
        /// 0.15 + 0.05 + 0.3 = 0.5.
        /// </summary>
        public double Summarized => this.Base + this.Encoder + this.Vca;
    }
}
