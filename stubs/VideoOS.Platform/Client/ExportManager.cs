// Stand-in for the host SDK (VideoOS.Platform.Client): a plug-in's part in one export run; the
// host calls ExportStarting, then ExportComplete, ExportFailed or ExportCancelled, and reads
// Progress and IncludePluginFilesInExport.
namespace VideoOS.Platform.Client
{
    public abstract class ExportManager
    {
        protected ExportManager(ExportParameters exportParameters)
        {
            ExportParameters = exportParameters;
        }

        public ExportParameters ExportParameters { get; }
        public abstract bool IncludePluginFilesInExport { get; }
        public abstract string LastErrorMessage { get; }
        public abstract int Progress { get; }
        public abstract void ExportStarting();
        public abstract void ExportComplete();
        public abstract void ExportFailed();
        public abstract void ExportCancelled();
    }
}
