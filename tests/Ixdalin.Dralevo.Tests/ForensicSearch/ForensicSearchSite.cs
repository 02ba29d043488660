using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using CameraStandIn;
using DRAROVIO.ForensicSearchAgent.Core;
using DRAROVIO.ForensicSearchAgent.Models;
using DRAROVIO.ForensicSearchAgent.SearchAgent;
using SearchDefinition = DRAROVIO.ForensicSearchAgent.SearchAgent.SearchDefinition;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Errors;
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
    /// search agent's search definition with the agent's two filters added to its criteria.
    /// Mono cannot load Client.SettingsPanelPlugin (its base's GenerateUserControl returns a WPF
    /// control), which the definition's constructor and FSASearchAgentPlugin.CreateSearchDefinition
    /// name: the definition is made without running its constructor, and what that constructor and
    /// CreateSearchDefinition do is played here (the base's scope, the field values, one instance,
    /// the criteria handler, the option read from the settings panel, the status filter's link).
    /// All else runs in SearchDefinition's own code.
    /// </summary>
    internal sealed class ForensicSearchSite : IDisposable
    {
        public const string Script = "//@Task T:1 V:0 I:1 \"Object in field 1\" {\r\n//[1.b=1;4.a=c:1;]\r\nexternal ObjectState #1 := true;\r\n//@}";

        public ForensicSearchSite(int cameras, bool useLatestConfig = false)
        {
            MetadataRecorder.Start();
            Configuration.Instance.Clear();
            var server = new ServerId(Guid.NewGuid());
            EnvironmentManager.Instance.CurrentSite = new FQID(server, Guid.Empty, server.Id, Kind.Server);
            for (int i = 1; i <= cameras; i++)
            {
                var hardware = new Item(new FQID(server, server.Id, Guid.NewGuid(), Kind.Hardware), "Hardware " + i);
                hardware.Properties["ProductID"] = "Ixdalin camera";
                var camera = new Item(new FQID(server, hardware.FQID.ObjectId, Guid.NewGuid(), Kind.Camera), "Camera " + i);
                var metadata = new Item(new FQID(server, hardware.FQID.ObjectId, Guid.NewGuid(), Kind.Metadata), "Metadata " + i);
                foreach (Item item in new[] { hardware, camera, metadata })
                {
                    Configuration.Instance.AddItem(item);
                }
                Devices.Add(new RcpCameraStandIn(camera.FQID, metadata.FQID));
                Cameras.Add(camera);
            }

            Definition = (SearchDefinition)FormatterServices.GetUninitializedObject(typeof(SearchDefinition));
            const BindingFlags Own = BindingFlags.Instance | BindingFlags.NonPublic;
            typeof(VideoOS.Platform.Search.SearchDefinition).GetConstructor(Own, null, new[] { typeof(SearchScope) }, null).Invoke(Definition, new object[] { new SearchScope(DateTime.MinValue, DateTime.MaxValue, Cameras) });
            typeof(SearchDefinition).GetField("selectedCameras", Own).SetValue(Definition, new Dictionary<Item, AsyncSearchWorker>());
            typeof(SearchDefinition).GetField("timeoutValue", Own).SetValue(Definition, 2000);
            typeof(SearchDefinition).GetField("useLatestConfig", Own).SetValue(Definition, useLatestConfig);
            typeof(SearchDefinition).GetProperty("InstanceCount", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 1);
            Definition.SearchCriteria.Changed += (EventHandler<SearchCriteriaChangedEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<SearchCriteriaChangedEventArgs>), Definition, "OnSearchCriteriaChanged");
            FSASearchAgentPlugin.FollowStatus(Definition.SearchCriteria);

            Definition.Init();
            Definition.SearchResultsReady += (session, results) => { lock (Results) Results.AddRange(results.Cast<ResultData>()); };
            Definition.ErrorOccurred += (session, error) => Errors.Add(error);
            // The user adds the agent's filters; the definition gives each Ixdalin camera its worker.
            foreach (SearchFilter filter in Agent.SearchFilters)
            {
                Definition.SearchCriteria.AddFilter(filter);
            }
            Filter = (FilterValueIVA)Definition.SearchCriteria.GetFilterValues(SearchDefinition.IVASearchFilter).Single();
        }

        public FSASearchAgentPlugin Agent { get; } = new FSASearchAgentPlugin(null);
        public SearchDefinition Definition { get; }
        public FilterValueIVA Filter { get; }
        public List<Item> Cameras { get; } = new List<Item>();
        public List<RcpCameraStandIn> Devices { get; } = new List<RcpCameraStandIn>();
        public List<ResultData> Results { get; } = new List<ResultData>();
        public List<SearchError> Errors { get; } = new List<SearchError>();

        public AsyncSearchWorker Worker(int camera) => Filter.AvailableCameras[Cameras[camera]].IvaSearch;

        /// <summary>
        /// The user sets the time range, then starts the search; returns when the search ends.
        /// </summary>
        public void Search(DateTime from, DateTime to)
        {
            Definition.ChangeScope(from, to, Cameras);
            using var timeout = new CancellationTokenSource(20000);
            Definition.StartSearch(Guid.NewGuid(), timeout.Token);
        }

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

        public void Dispose()
        {
            Devices.ForEach(d => d.Stop());
            Configuration.Instance.Clear();
        }
    }
}
