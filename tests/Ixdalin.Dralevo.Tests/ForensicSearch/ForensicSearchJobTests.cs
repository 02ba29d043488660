/*
 * Runs the forensic search agent end to end on ForensicSearchSite. Each test records metadata
 * frames on a camera's device, applies a rule configuration through the IVA filter value, and
 * calls Search over a time range. It then checks the Results and Errors that the definition's
 * events collected. Worker state is reached through Filter.AvailableCameras, and progress rows
 * through the filter's StatusContainer. The class joins the "ForensicSearch host" collection,
 * which disables parallelization, because the site clears and refills the global Configuration.
 * The last two tests use FilterWindowPosition alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAROVIO.ForensicSearchAgent.Models;
using DRAROVIO.ForensicSearchAgent.SearchAgent;
using DRAROVIO.ForensicSearchAgent.SearchAgent.StatusContainer;
using DRAROVIO.ForensicSearchAgent.SearchUserControl;
using Vcs.VidosLite;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search;
using Xunit;

namespace Ixdalin.Dralevo.Tests.ForensicSearch
{
    [Collection("ForensicSearch host")]
    public class ForensicSearchJobTests
    {
        /// <summary>
        /// Built once from the site's single-task script; every test that expects objects to be
        /// found applies this configuration.
        /// </summary>
        private static readonly byte[] RuleConfiguration = new VcaConfiguration(ForensicSearchSite.Script).ToArray();

        [Fact]
        public void Search_ReturnsTheObjectsTheCameraRecordedInTheTimeRange()
        {
            // Record returns UtcNow after a 20 ms sleep. So from falls after object 1, to falls
            // after objects 2 and 3, and object 4 comes after to.
            using var site = new ForensicSearchSite(1);
            DateTime from = site.Record(0, 1);
            DateTime to = site.Record(0, 2, 3, 2);
            site.Record(0, 4);
            site.Filter.ApplyConfiguration(site.Cameras, RuleConfiguration);
            // The open playback count is taken before the search so it can be compared once the
            // search is over.
            int open = MetadataRecorder.Playbacks;

            site.Search(from, to);

            Assert.Empty(site.Errors);
            // The worker ends its playback when the search is done.
            Assert.Equal(open, MetadataRecorder.Playbacks);
            // Only objects 2 and 3 lie inside from..to; object 1 precedes the range and object 4
            // follows it.
            Assert.Equal(new uint[] { 2, 3 }, site.Results.Select(r => r.RObjectID));
            ResultData result = site.Results[0];
            Assert.Same(site.Cameras[0], result.Item);
            Assert.Equal(1u, result.RNumber);
            // The title joins "# " and RNumber, then the task name from the script, then the
            // result type.
            Assert.Equal("# 1: Object in field 1 | Object in field", result.Title);
            Assert.Equal("Object in field", result.RType);
            // Record sends box bytes 51, 102, 153, 204. Divided by 255 these give X 0.2 and Y 0.4,
            // width (153-51)/255 = 0.4 and height (204-102)/255 = 0.4. Rounding to 6 places
            // absorbs the floating-point error.
            Assert.Equal(new[] { 0.2, 0.4, 0.4, 0.4 }, new[] { result.RBoundingShape.X, result.RBoundingShape.Y, result.RBoundingShape.Width, result.RBoundingShape.Height }.Select(v => Math.Round(v, 6)));
            Assert.InRange(result.TriggerTime, from, to);
        }

        [Fact]
        public void Search_AfterACancelledRunReportsEachObjectOnce()
        {
            using var site = new ForensicSearchSite(1);
            // from is taken before anything is recorded, so all three objects lie in range.
            DateTime from = DateTime.UtcNow;
            DateTime to = site.Record(0, 1, 2, 3);
            site.Filter.ApplyConfiguration(site.Cameras, RuleConfiguration);
            bool cancel = true;
            // The first run is cancelled from the status popup ("Cancel all") at its first progress report.
            site.Worker(0).RaiseStatusUpdate += (sender, e) => { if (cancel) site.Filter.CancelSearchRequested(Guid.Empty); };
            site.Search(from, to);
            // The cancelled worker finishes on its own thread, so the test polls for up to 10 s
            // until one camera is counted as finished.
            Assert.True(SpinWait.SpinUntil(() => site.Definition.NofFinishedCams == 1, 10000));
            // Only object 1 is reported before the cancel that is raised at the first progress
            // report.
            Assert.Equal(new uint[] { 1 }, site.Results.Select(r => r.RObjectID));
            // Results are cleared and cancel is disarmed so that the second run counts only its
            // own results and runs to the end.
            site.Results.Clear();
            cancel = false;

            // The inline control's Reload.
            site.Filter.Value = true;
            site.Search(from, to);

            // The rerun reports all three objects, and object 1 appears once even though the
            // cancelled run had already reported it.
            Assert.Equal(new uint[] { 1, 2, 3 }, site.Results.Select(r => r.RObjectID));
        }

        [Fact]
        public void Search_ARefusedRuleReportsTheWorkersErrorOnceAndTheCorrectedRuleSearches()
        {
            using var site = new ForensicSearchSite(1);
            DateTime from = DateTime.UtcNow;
            DateTime to = site.Record(0, 1, 2);
            // The script has no task, so the worker cannot configure its search for this camera.
            site.Filter.ApplyConfiguration(site.Cameras, new VcaConfiguration("// a rule script without any task").ToArray());

            site.Search(from, to);
            // Assert.Single proves that the one refused camera yields exactly one error.
            Assert.Equal("Error Search can't be configured", Assert.Single(site.Errors).Message);
            Assert.Empty(site.Results);

            // The same camera's worker searches again: its error comes once.
            Assert.True(SpinWait.SpinUntil(() => !site.Worker(0).IsBusy, 10000));
            site.Errors.Clear();
            site.Filter.Value = true;
            // Searching again with the same worker must not repeat the earlier error alongside the
            // new one.
            site.Search(from, to);
            Assert.Equal("Error Search can't be configured", Assert.Single(site.Errors).Message);

            // The user corrects the rule in the configuration window.
            Assert.True(SpinWait.SpinUntil(() => !site.Worker(0).IsBusy, 10000));
            site.Errors.Clear();
            // Applying the good configuration to the same camera replaces the refused rule without
            // a new site.
            site.Filter.ApplyConfiguration(site.Cameras, RuleConfiguration);
            site.Search(from, to);
            Assert.Empty(site.Errors);
            Assert.Equal(new uint[] { 1, 2 }, site.Results.Select(r => r.RObjectID));
        }

        [Fact]
        public void ConfigurationWindow_QueuesTheChosenCamerasWithTheRuleAndStartsTheSearch()
        {
            using var site = new ForensicSearchSite(2);
            var changes = new List<SearchCriteriaChangeType>();
            site.Definition.SearchCriteria.Changed += (sender, e) => changes.Add(e.ChangeType);

            // Only the second camera is chosen, so only its worker should be queued.
            site.Filter.ApplyConfiguration(new[] { site.Cameras[1] }, RuleConfiguration);

            Assert.False(site.Worker(0).InSearchQueue);
            Assert.True(site.Worker(1).InSearchQueue);
            // The search refuses a configuration under 30 bytes, as the workers' placeholder is.
            Assert.True(site.Worker(1).GetSearchConfig().Length >= 30);
            // The stored configuration round-trips back to the exact script text.
            Assert.Equal(ForensicSearchSite.Script, new VcaConfiguration(site.Worker(1).GetSearchConfig()).GetScriptTag().Text);
            Assert.Equal("1 Camera selected", site.Filter.DisplayValue);
            Assert.True(site.Filter.Value);
            // Applying the configuration raises exactly one criteria change, of the filter-value
            // kind.
            Assert.Equal(SearchCriteriaChangeType.SearchFilterValueChanged, Assert.Single(changes));
        }

        [Fact]
        public void StatusPopup_ShowsEachCameraAndCancelsOneOrAll()
        {
            using var site = new ForensicSearchSite(2);
            DateTime from = DateTime.UtcNow;
            site.Record(0, 1, 2);
            DateTime to = site.Record(1, 1, 2);
            site.Filter.ApplyConfiguration(site.Cameras, RuleConfiguration);
            // held waits until both workers reach object 2, release lets them continue, and done
            // waits for both work-done events.
            using var held = new CountdownEvent(2);
            using var release = new ManualResetEventSlim();
            using var done = new CountdownEvent(2);
            for (int i = 0; i < 2; i++)
            {
                // The second object's result holds each worker, after its first progress report.
                site.Worker(i).RaiseSearchResult += (sender, e) => { if (e.SearchObjectEvent.ObjectId == 2) { held.Signal(); release.Wait(10000); } };
                site.Worker(i).RaiseSearchWorkDone += (sender, e) => done.Signal();
            }
            // Search blocks until the search ends and the workers are held, so it runs on a task
            // while the test inspects the popup.
            Task search = Task.Run(() => site.Search(from, to));
            Assert.True(held.Wait(10000));

            Dictionary<string, ProgressContainer> rows = site.Filter.StatusContainer.ProgressLookup;
            Assert.Equal(new[] { "Camera 1", "Camera 2" }, rows.Keys.OrderBy(k => k));
            // A row's WrapperGuid is its worker's TransactionId, which CancelSearchRequested
            // matches to cancel one worker.
            Assert.Equal(site.Worker(1).TransactionId, rows["Camera 2"].WrapperGuid);
            Assert.InRange(rows["Camera 2"].Progress, 0, 100);

            // A row's cancel button sends its worker's id, "Cancel all" Guid.Empty.
            site.Filter.CancelSearchRequested(rows["Camera 1"].WrapperGuid);
            Assert.True(site.Worker(0).CancellationPending);
            Assert.False(site.Worker(1).CancellationPending);
            site.Filter.CancelSearchRequested(Guid.Empty);
            Assert.True(site.Worker(1).CancellationPending);
            // The search must return within 10 s after "Cancel all", even while both workers are
            // still held.
            Assert.True(search.Wait(10000));
            // Releasing the held handlers lets both workers finish before the site is disposed.
            release.Set();
            Assert.True(done.Wait(10000));
        }

        [Fact]
        public void FilterBar_ShowsTheSearchStatusAndOffersReloadAfterAScopeChange()
        {
            using var site = new ForensicSearchSite(1);
            DateTime from = DateTime.UtcNow;
            DateTime to = site.Record(0, 1, 2);
            // The status filter value is fetched before the search; the search updates its Status
            // in place.
            var status = (FilterValueStatus)site.Definition.SearchCriteria.GetFilterValues(FSASearchAgentPlugin.StatusSearchFilter).Single();
            site.Filter.ApplyConfiguration(site.Cameras, RuleConfiguration);
            var updates = 0;
            // What the inline control's OnFilterUpdate follows: on ScopeChanged it offers Reload.
            site.Filter.Updated += (sender, e) => updates++;

            site.Search(from, to);

            // A finished search sets ScopeChanged and raises Updated exactly once, which is the
            // signal for offering Reload.
            Assert.True(site.Filter.ScopeChanged);
            Assert.Equal(1, updates);
            Assert.Equal("1 Camera selected", site.Filter.DisplayValue);
            Assert.Equal("Search finished: 1 camera(s)", status.Status);
        }

        [Fact]
        public void UseLatestConfiguration_SearchesNoObjectRecordedAfterTheScope()
        {
            // With useLatestConfig set, each camera's configuration is looked up in the recorded
            // metadata of the scope.
            using var site = new ForensicSearchSite(2, useLatestConfig: true);
            DateTime from = DateTime.UtcNow;
            DateTime to = site.Record(0, 1, 2);
            // Object 5 is recorded after to, so it must not appear in the results.
            site.Record(0, 5);
            site.Filter.ApplyConfiguration(site.Cameras, RuleConfiguration);

            site.Search(from, to);

            Assert.True(site.Filter.UseLatestConfig);
            // A camera without metadata in the scope is left out, with a note.
            Assert.Contains("Camera 2;", Assert.Single(site.Errors).Message);
            // Camera 2 recorded nothing and is skipped; camera 1 yields objects 1 and 2 only.
            Assert.Equal(new uint[] { 1, 2 }, site.Results.Select(r => r.RObjectID));
        }

        [Fact]
        public void SettingsPanel_LicenceTextShipsWhereItsButtonOpensIt()
        {
            // The plug-in's own folder (the runner may load a shadow copy of it).
            string folder = Path.GetDirectoryName(new Uri(typeof(FilterValueIVA).Assembly.CodeBase).LocalPath);

            // The licence text must sit in vcs_plugins under the plug-in's folder, where the
            // settings panel's button opens it.
            string licences = Path.Combine(folder, "vcs_plugins", "open_source_licenses.txt");

            Assert.True(File.Exists(licences));
            Assert.Contains("MIT License", File.ReadAllText(licences));
        }

        [Fact]
        public void ConfigurationWindowPosition_IsKeptForTheSameScreenLayout()
        {
            // IsInit is set to true before Close, so the top and left values are stored for the
            // current screen layout.
            var position = new FilterWindowPosition();
            position.Init();
            position.Top = 120;
            position.Left = 340;
            position.GenerateDisplayString(true);
            position.IsInit = true;
            position.Close();

            var reopened = new FilterWindowPosition();
            reopened.Init();

            // A new instance's Init reads back the stored values and marks itself as initialised.
            Assert.True(reopened.IsInit);
            Assert.Equal(120, reopened.Top);
            Assert.Equal(340, reopened.Left);
            // Closing with IsInit false leaves no stored position for the tests that follow.
            reopened.IsInit = false;
            reopened.Close();
        }

        [Fact]
        public void ConfigurationWindowPosition_FirstOpeningWithoutAStoredPositionDoesNotBreakTheNext()
        {
            // Closing an instance whose IsInit is false starts the test with no stored position.
            new FilterWindowPosition { IsInit = false }.Close();

            var first = new FilterWindowPosition();
            first.Init();
            var second = new FilterWindowPosition();
            second.Init();

            // Without a stored position, neither a first nor a second Init reports IsInit, so the
            // first opening leaves nothing behind that breaks the next.
            Assert.False(first.IsInit);
            Assert.False(second.IsInit);
        }
    }
}
