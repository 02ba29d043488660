using System.Collections.Generic;

namespace Ixdalin.Dralevo.CameraLoadOverlay.Common.Models
{
    /// <summary>
    /// Contains load data for a camera.
    /// </summary>
    public record CameraLoadData
    {
        /// <summary>
        /// Creates a new instance of the <see cref="CameraLoadData"/> record.
        /// </summary>
        /// <param name="cpuLoads">The cpu loads of the camera</param>
        /// <param name="sdLoads">The sd card loads of the device</param>
        public CameraLoadData(IEnumerable<CpuLoadData> cpuLoads, IEnumerable<double> sdLoads)
        {
            // The sequences are stored as passed in, not copied. Record equality compares them by
            // reference, not by content.
            this.CpuLoads = cpuLoads;
            this.SdLoads = sdLoads;
        }

        public IEnumerable<CpuLoadData> CpuLoads { get; }

        public IEnumerable<double> SdLoads { get; }
    }
}
