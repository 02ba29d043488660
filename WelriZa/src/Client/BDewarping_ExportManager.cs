/*
 * Writes the options plugin's settings into the export destination folder when an export begins.
 * The other export callbacks do nothing, and progress is always reported as 100 with an empty
 * error message.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Client;

namespace WelriZa.Client
{
    public class BDewarping_ExportManager : ExportManager
    {
        private readonly BDewarping_OptionsDialogPlugin _options;
        private readonly string _directory;

        public BDewarping_ExportManager(ExportParameters exportParameters, List<OptionsDialogPlugin> optionsplugin) : base(exportParameters)
        {
            // Only the first options plugin in the list is used; the `as` cast leaves _options
            // null if that entry is some other type.
            _options = optionsplugin[0] as BDewarping_OptionsDialogPlugin;
            _directory = exportParameters.DestinationDirectory;
        }

        // Allow 3rd Party Views to export configuration to separate XML file added to export directory
        public override bool IncludePluginFilesInExport => true;

        public override void ExportCancelled()
        {
        }

        public override void ExportComplete()
        {
        }

        public override void ExportFailed()
        {
        }

        public override void ExportStarting()
        {
            // Saves the current settings to the property bag and writes
            // IxdalinDeawarpingOptions.xml into the export destination directory.
            _options.Export(_directory);
        }

        public override string LastErrorMessage => "";

        public override int Progress => 100;
    }

}
