using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DRAROVIO.ForensicSearchAgent.Core;
using DRAROVIO.ForensicSearchAgent.Models;
using DRAROVIO.ForensicSearchAgent.SearchAgent;
using DRAROVIO.ForensicSearchAgent.SearchUserControl;
using Vcs.VidosLite;
using VideoOS.Platform.Search;
using Xunit;

namespace Ixdalin.Dralevo.Tests.ForensicSearch
{
    [Collection("ForensicSearch host")]
    public class ForensicSearchJobTests
    {
        private static readonly byte[] RuleConfiguration = new VcaConfiguration(ForensicSearchSite.Script).ToArray();

        [Fact]
        public void Search_ReportsTheObjectsTheCameraRecordedInTheTimeRange()
        {
            using var site = new ForensicSearchSite(1);
            DateTime from = site.Record(0, 1);
            DateTime to = site.Record(0, 2, 3, 2);
            site.Record(0, 4);
            site.Filter.ApplyConfiguration(site.Cameras, RuleConfiguration);
            var results = new List<ForensicSearchResultEventArgs>();
            using var done = new ManualResetEventSlim();
            site.Worker(0).RaiseSearchResult += (sender, e) => results.Add(e);
            site.Worker(0).RaiseSearchWorkDone += (sender, e) => done.Set();

            Assert.True(site.Start(0, from, to));

            Assert.True(done.Wait(10000));
            Assert.Equal(new uint[] { 2, 3 }, results.Select(r => r.SearchObjectEvent.ObjectId));
            ForensicSearchResultEventArgs result = results[0];
            Assert.Equal(site.Worker(0).TransactionId, result.Id);
            Assert.Equal(1u, result.SearchObjectEvent.RuleId);
            Assert.Equal("Object in field 1", result.RuleName);
            Assert.Equal("Object in field", result.RuleType);
            Assert.Equal(new[] { 0.2, 0.4, 0.6, 0.8 }, new[] { result.SearchObjectEvent.ObjectBoundingBox.Left, result.SearchObjectEvent.ObjectBoundingBox.Top, result.SearchObjectEvent.ObjectBoundingBox.Right, result.SearchObjectEvent.ObjectBoundingBox.Bottom });
            Assert.InRange(result.VcdDateTime, from, to);
        }

        [Fact]
        public void Search_AfterACancelledRunReportsEachObjectOnce()
        {
            using var site = new ForensicSearchSite(1);
            DateTime from = DateTime.UtcNow;
            DateTime to = site.Record(0, 1, 2, 3);
            site.Filter.ApplyConfiguration(site.Cameras, RuleConfiguration);
            var results = new List<uint>();
            using var done = new AutoResetEvent(false);
            bool cancel = true;
            // The first run is cancelled at its first progress report, after its first packet.
            site.Worker(0).RaiseStatusUpdate += (sender, e) => { if (cancel) site.Manager.CancelSearch(Guid.Empty); };
            site.Worker(0).RaiseSearchResult += (sender, e) => results.Add(e.SearchObjectEvent.ObjectId);
            site.Worker(0).RaiseSearchWorkDone += (sender, e) => done.Set();
            Assert.True(site.Start(0, from, to));
            Assert.True(done.WaitOne(10000));
            Assert.Equal(new uint[] { 1 }, results);
            results.Clear();
            cancel = false;

            Assert.True(site.Start(0, from, to));

            Assert.True(done.WaitOne(10000));
            Assert.Equal(new uint[] { 1, 2, 3 }, results);
        }

        [Fact]
        public void ConfigurationWindow_QueuesTheChosenCamerasWithTheRuleAndStartsTheSearch()
        {
            using var site = new ForensicSearchSite(2);
            var changes = new List<SearchCriteriaChangeType>();
            site.Criteria.Changed += (sender, e) => changes.Add(e.ChangeType);

            site.Filter.ApplyConfiguration(new[] { site.Cameras[1] }, RuleConfiguration);

            Assert.False(site.Worker(0).InSearchQueue);
            Assert.True(site.Worker(1).InSearchQueue);
            // The search refuses a configuration under 30 bytes, as the workers' placeholder is.
            Assert.True(site.Worker(1).GetSearchConfig().Length >= 30);
            Assert.Equal(ForensicSearchSite.Script, new VcaConfiguration(site.Worker(1).GetSearchConfig()).GetScriptTag().Text);
            Assert.Equal("1 Camera selected", site.Filter.DisplayValue);
            Assert.True(site.Filter.Value);
            Assert.Equal(SearchCriteriaChangeType.SearchFilterValueChanged, Assert.Single(changes));
        }

        [Fact]
        public void StatusPopup_ShowsEachCameraAndCancelsOneOrAll()
        {
            using var site = new ForensicSearchSite(2);
            DateTime from = site.Record(0, 1, 2);
            site.Record(1, 1, 2);
            DateTime to = DateTime.UtcNow;
            site.Filter.ApplyConfiguration(site.Cameras, RuleConfiguration);
            // Stands in for SearchDefinition.OnSearchCancellation, which hands the popup's request to the manager.
            site.Filter.CancelSearchRequest += (sender, e) => site.Manager.CancelSearch(e.TransactionId);
            using var reported = new CountdownEvent(2);
            using var release = new ManualResetEventSlim();
            using var done = new CountdownEvent(2);
            for (int i = 0; i < 2; i++)
            {
                string name = site.Cameras[i].Name;
                // As SearchDefinition's status handler; the first report holds the worker until released.
                site.Worker(i).RaiseStatusUpdate += (sender, e) =>
                {
                    site.Filter.StatusContainer.SetCameraStatus(e.TransactionId, e.Progress, e.Position, name);
                    reported.Signal();
                    release.Wait(10000);
                };
                site.Worker(i).RaiseSearchWorkDone += (sender, e) => done.Signal();
                Assert.True(site.Start(i, from, to));
            }
            Assert.True(reported.Wait(10000));

            Assert.Equal(new[] { "Camera 1", "Camera 2" }, site.Filter.StatusContainer.ProgressLookup.Keys.OrderBy(k => k));
            Assert.Equal(site.Worker(1).TransactionId, site.Filter.StatusContainer.ProgressLookup["Camera 2"].WrapperGuid);
            Assert.InRange(site.Filter.StatusContainer.ProgressLookup["Camera 2"].Progress, 0, 100);

            site.Filter.CancelSearchRequested(site.Worker(0).TransactionId);
            Assert.True(site.Worker(0).CancellationPending);
            Assert.False(site.Worker(1).CancellationPending);

            site.Filter.CancelSearchRequested(Guid.Empty);
            Assert.True(site.Worker(1).CancellationPending);
            release.Set();
            Assert.True(done.Wait(10000));
        }

        [Fact]
        public void FilterBar_StatusTextFollowsTheCamerasAndUpdatesReachTheInlineControl()
        {
            using var site = new ForensicSearchSite(2);
            var status = (FilterValueStatus)site.Criteria.GetFilterValues(site.Agent.SearchFilters.Last()).Single();
            // What CreateSearchDefinition sets up on the definition's criteria; the next change links the status.
            FSASearchAgentPlugin.FollowStatus(site.Criteria);
            site.Filter.Value = true;
            var updates = 0;
            site.Filter.Updated += (sender, e) => updates++;

            site.Filter.StatusContainer.SetCameraStatus(Guid.NewGuid(), 0.5, DateTime.UtcNow, "Camera 1");
            site.Filter.StatusContainer.SetCameraStatus(Guid.Empty, 0.0, DateTime.UtcNow, "Camera 2");
            Assert.Equal("Searching: 0 of 2 camera(s) done, 25%", status.Status);
            site.Filter.StatusContainer.SetCameraStatus(Guid.Empty, 1.0, DateTime.UtcNow, "Camera 1");
            site.Filter.StatusContainer.SetCameraStatus(Guid.Empty, 1.0, DateTime.UtcNow, "Camera 2");
            Assert.Equal("Search finished: 2 camera(s)", status.Status);

            site.Filter.UpdateFilter("2 Cameras selected");
            Assert.Equal(1, updates);
            Assert.Equal("2 Cameras selected", site.Filter.DisplayValue);
        }

        [Fact]
        public void UseLatestConfiguration_SearchesToTheEndOfTheScopeInsteadOfTheLastRecord()
        {
            using var site = new ForensicSearchSite(2);
            DateTime from = DateTime.UtcNow;
            site.Record(0, 1);
            DateTime last = site.Record(0, 2);
            DateTime to = last.AddMinutes(1);

            FSASearchFilterIVA.GetMetadataConfig(site.Cameras[0], from, to, out DateTime start, out DateTime end, false, false);
            Assert.InRange(start, from, last);
            Assert.InRange(end, start, last);
            FSASearchFilterIVA.GetMetadataConfig(site.Cameras[0], from, to, out _, out end, false, true);
            Assert.Equal(to, end);
            // A camera without metadata in the scope gets no window, so the search leaves it out.
            FSASearchFilterIVA.GetMetadataConfig(site.Cameras[1], from, to, out start, out end, false, true);
            Assert.Equal(DateTime.MinValue, start);
            Assert.Equal(DateTime.MaxValue, end);
        }

        [Fact]
        public void SettingsPanel_LicenceTextShipsWhereItsButtonOpensIt()
        {
            // The plug-in's own folder (the runner may load a shadow copy of it).
            string folder = Path.GetDirectoryName(new Uri(typeof(FilterValueIVA).Assembly.CodeBase).LocalPath);

            string licences = Path.Combine(folder, "vcs_plugins", "open_source_licenses.txt");

            Assert.True(File.Exists(licences));
            Assert.Contains("MIT License", File.ReadAllText(licences));
        }

        [Fact]
        public void ConfigurationWindowPosition_IsKeptForTheSameScreenLayout()
        {
            var position = new FilterWindowPosition();
            position.Init();
            position.Top = 120;
            position.Left = 340;
            position.GenerateDisplayString(true);
            position.IsInit = true;
            position.Close();

            var reopened = new FilterWindowPosition();
            reopened.Init();

            Assert.True(reopened.IsInit);
            Assert.Equal(120, reopened.Top);
            Assert.Equal(340, reopened.Left);
            reopened.IsInit = false;
            reopened.Close();
        }

        [Fact]
        public void ConfigurationWindowPosition_FirstOpeningWithoutAStoredPositionDoesNotBreakTheNext()
        {
            new FilterWindowPosition { IsInit = false }.Close();

            var first = new FilterWindowPosition();
            first.Init();
            var second = new FilterWindowPosition();
            second.Init();

            Assert.False(first.IsInit);
            Assert.False(second.IsInit);
        }
    }
}
