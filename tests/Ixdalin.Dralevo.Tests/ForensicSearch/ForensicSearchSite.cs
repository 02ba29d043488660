using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CameraStandIn;
using DRAROVIO.ForensicSearchAgent.Core;
using DRAROVIO.ForensicSearchAgent.Models;
using DRAROVIO.ForensicSearchAgent.SearchAgent;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search;
using Xunit;

namespace Ixdalin.Dralevo.Tests.ForensicSearch
{
    [CollectionDefinition("ForensicSearch host", DisableParallelization = true)]
    public class ForensicSearchHostCollection
    {
    }

    /// <summary>
    /// Plays the host after PluginDefinition.Init: a site of Ixdalin cameras, each with a metadata
    /// device that the camera stand-in feeds and the recording server stand-in records, and the
    /// search agent with its two filters in the search criteria. Mono cannot load
    /// Client.SettingsPanelPlugin (its base's GenerateUserControl returns a WPF control), nor
    /// therefore SearchDefinition, whose constructor takes it: the site hands each camera's worker,
    /// as SearchDefinition's scope update makes it, to the tests, which run what
    /// SearchDefinition.Search does with it.
    /// </summary>
    internal sealed class ForensicSearchSite : IDisposable
    {
        public const string Script = "//@Task T:1 V:0 I:1 \"Object in field 1\" {\r\n//[1.b=1;4.a=c:1;]\r\nexternal ObjectState #1 := true;\r\n//@}";

        public ForensicSearchSite(int cameras)
        {
            MetadataRecorder.Start();
            Configuration.Instance.Clear();
            var server = new ServerId(Guid.NewGuid());
            EnvironmentManager.Instance.CurrentSite = new FQID(server, Guid.Empty, server.Id, Kind.Server);
            Agent = new FSASearchAgentPlugin(null);
            foreach (SearchFilter filter in Agent.SearchFilters)
            {
                Criteria.AddFilter(filter);
            }
            Filter = (FilterValueIVA)Criteria.GetFilterValues(Agent.SearchFilters.First()).Single();
            for (int i = 1; i <= cameras; i++)
            {
                var hardware = new Item(new FQID(server, server.Id, Guid.NewGuid(), Kind.Hardware), "Hardware " + i);
                hardware.Properties["ProductID"] = "Ixdalin FLEXIDOME 5100i";
                var camera = new Item(new FQID(server, hardware.FQID.ObjectId, Guid.NewGuid(), Kind.Camera), "Camera " + i);
                var metadata = new Item(new FQID(server, hardware.FQID.ObjectId, Guid.NewGuid(), Kind.Metadata), "Metadata " + i);
                foreach (Item item in new[] { hardware, camera, metadata })
                {
                    Configuration.Instance.AddItem(item);
                }
                Devices.Add(new RcpCameraStandIn(camera.FQID, metadata.FQID));
                Cameras.Add(camera);
                Filter.AvailableCameras.TryAdd(camera, new SearchToupleContainer(new AsyncSearchWorker(camera, DateTime.MinValue, DateTime.MaxValue, string.Empty), true, metadata.Serialize()));
            }
        }

        public FSASearchAgentPlugin Agent { get; }
        public SearchCriteria Criteria { get; } = new SearchCriteria();
        public FilterValueIVA Filter { get; }
        public List<Item> Cameras { get; } = new List<Item>();
        public List<RcpCameraStandIn> Devices { get; } = new List<RcpCameraStandIn>();
        public MultiFSSManager Manager { get; } = new MultiFSSManager();

        public AsyncSearchWorker Worker(int camera) => Filter.AvailableCameras[Cameras[camera]].IvaSearch;

        /// <summary>
        /// The camera sends one metadata frame per object id (a box at 0.2,0.4 - 0.6,0.8); returns
        /// the time after the last one was recorded.
        /// </summary>
        public DateTime Record(int camera, params uint[] objectIds)
        {
            foreach (uint id in objectIds)
            {
                Devices[camera].SendMetadata(new[] { (id, (byte)51, (byte)102, (byte)153, (byte)204) }, new Dictionary<byte, uint>(), 0);
            }
            Thread.Sleep(20);
            return DateTime.UtcNow;
        }

        /// <summary>
        /// What SearchDefinition.Search does for a queued camera: the metadata window, then the
        /// manager starts the worker on the camera's metadata device.
        /// </summary>
        public bool Start(int camera, DateTime from, DateTime to, bool useLatestConfig = false)
        {
            AsyncSearchWorker worker = Worker(camera);
            FSASearchFilterIVA.GetMetadataConfig(Cameras[camera], from, to, out DateTime start, out DateTime end, false, useLatestConfig);
            worker.StartTime = start;
            worker.EndTime = end;
            return Manager.StartSearchAsyncInline(Item.Deserialize(Filter.AvailableCameras[Cameras[camera]].MetaItem), worker);
        }

        public void Dispose()
        {
            Devices.ForEach(d => d.Stop());
            Configuration.Instance.Clear();
        }
    }
}
