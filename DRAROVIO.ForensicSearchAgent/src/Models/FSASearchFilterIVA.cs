using System;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;

namespace DRAROVIO.ForensicSearchAgent.Models
{
    /// <summary>
    /// The forensic search filter: its value holds the cameras, the rule configuration and the
    /// search state.
    /// </summary>
    public class FSASearchFilterIVA : SearchFilter
    {
        public override Guid Id => new Guid("5b0d8c5e-5f0e-4d8e-9a43-3f1b8a4d2c61");

        public override string Name => "Ixdalin forensic search";

        public override FilterConfigurationBase GetFilterConfiguration() => new FilterConfiguration();

        public override FilterValueBase CreateFilterValue() => new FilterValueIVA();

        /// <summary>
        /// Finds the part of [from, to] for which the camera recorded metadata. start is the first
        /// recorded packet at or after from (MinValue if none lies in the range); end is the last
        /// packet at or before to (MaxValue if there is no start). useLatestConfig does not change
        /// the window.
        /// </summary>
        public static void GetMetadataConfig(Item camera, DateTime from, DateTime to, out DateTime start, out DateTime end, bool verbose, bool useLatestConfig)
        {
            start = DateTime.MinValue;
            end = DateTime.MaxValue;
            Item metadataItem = null;
            foreach (Item related in camera.GetRelated())
            {
                if (related.FQID.Kind == Kind.Metadata)
                {
                    metadataItem = related;
                    break;
                }
            }

            if (metadataItem == null)
            {
                return;
            }

            var source = new MetadataPlaybackSource(metadataItem);
            try
            {
                source.Init();
                source.GoTo(from, "Forward");
                DateTime last = DateTime.MinValue;
                for (MetadataPlaybackData data = source.GetNext(); data != null && data.DateTime <= to; data = source.GetNext())
                {
                    if (start == DateTime.MinValue)
                    {
                        start = data.DateTime;
                    }
                    last = data.DateTime;
                }

                if (start != DateTime.MinValue)
                {
                    end = last;
                }
            }
            finally
            {
                source.Close();
            }

            if (verbose)
            {
                EnvironmentManager.Instance.Log(false, PluginDefinition.StaticName + ": Filter", camera.Name + ": metadata " + start + " - " + end);
            }
        }
    }
}
