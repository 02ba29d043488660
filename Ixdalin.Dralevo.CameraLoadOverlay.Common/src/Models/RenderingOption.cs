namespace Ixdalin.Dralevo.CameraLoadOverlay.Common.Models
{
    /// <summary>
    /// Which loads the overlay shows, and whether each CPU's load is split into its parts.
    /// </summary>
    public enum RenderingOption
    {
        SummarizedCpuAndSd,
        SummarizedCpu,
        DetailedCpuAndSd,
        DetailedCpu,
        Sd,
    }
}
