// Stand-in for the host SDK (VideoOS.Platform.Client): what an export run writes.
namespace VideoOS.Platform.Client
{
    public class ExportParameters
    {
        /// <summary>The folder the export writes to.</summary>
        public string DestinationDirectory { get; set; }
    }
}
