using System;
using System.Linq;
using System.Security.Permissions;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
namespace FenmeFen.Client
{
    /// <summary>
    /// This class will get called once for each Export run.
    /// </summary>
    public class BITExportManager : ExportManager
    {
        /// <summary>
        /// Instancing ExportManager object.
        /// 
        /// This is instaniated when export starts.
        /// </summary>
        /// <param name="exportParameters"></param>
        public BITExportManager(ExportParameters exportParameters)
             : base(exportParameters)
        {
        }
        /// <summary>
        /// Always true, so every export run asks the client to include this plug-in's files with
        /// the exported video.
        /// </summary>
        public override bool IncludePluginFilesInExport
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// To be called when export is cancelled.
        /// </summary>
        public override void ExportCancelled()
        {
        }

        /// <summary>
        /// To be called when export is completed and time for cleanup.
        /// </summary>
        public override void ExportComplete()
        {
        }

        /// <summary>
        /// To be called when export failed in last moment/
        /// </summary>
        public override void ExportFailed()
        {
        }

        /// <summary>
        /// To be called before export really start.
        /// </summary>
        public override void ExportStarting()
        {
        }

        /// <summary>
        /// Last error message from export if export failed.
        /// </summary>
        public override string LastErrorMessage
        {
            // Empty because none of the hooks can fail, so there is never an error to report.
            get { return ""; }
        }

        /// <summary>
        /// Reading current progress of export in %.
        /// </summary>
        public override int Progress
        {
            // Fixed at 100 because none of the hooks above do any work, so there is no progress to
            // track.
            get { return 100; }
        }
    }
}
