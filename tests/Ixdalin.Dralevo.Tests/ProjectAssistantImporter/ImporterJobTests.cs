/*
 * Drives the project assistant importer's screen view models and model on an ImporterSite. Because
 * xUnit makes a new class instance for each test, the constructor builds a fresh site for every
 * test. That site has hardware on Recorder 1, network devices at three addresses, a project file
 * with four camera rows, and a started plug-in. Dispose tears the site down again. Tests open the
 * file selection screen with a path and password and run LoadDataCommand, which fills
 * ImporterSite.Model. They then check row matching, validation scans, the grid's diff and filter,
 * bulk actions, and the changes that ImportItemsAsync makes to Configuration. Private members are
 * reached by reflection where the WPF view would call them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Models;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Services;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Translation;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using Xunit;
using ImporterPlugin = Ixdalin.Dralevo.ProjectAssistantImporter.MilestonePlugin.Client.PluginDefinition;

namespace Ixdalin.Dralevo.Tests.ProjectAssistantImporter
{
    /// <summary>
    /// The importer's jobs, playing the host after PluginDefinition.Init on the stand-in's site: the
    /// system has "Same" (as in the file) and "Old name" (renamed and on Recorder 2 in the file) on
    /// Recorder 1, another maker's hardware and an I/O module (no camera); the file adds "New" and one
    /// with an unusable IP.
    /// </summary>
    [Collection("Importer host")]
    public sealed class ImporterJobTests : IDisposable
    {
        /// <summary>
        /// The "New" row is kept as a constant because the import test rewrites the project and
        /// reuses it.
        /// </summary>
        private const string NewCamera = "<camera name=\"New\" ip=\"10.0.0.1\" mac=\"00:11:22:33:44:01\" user=\"service\" password=\"pw\" recorder=\"Recorder 1\" latitude=\"52.5\" longitude=\"4.9\" platform=\"CPP13\" />";
        /// <summary>
        /// xUnit creates an instance for each test, so every test gets its own site and Dispose
        /// clears it.
        /// </summary>
        private readonly ImporterSite site = new();

        public ImporterJobTests()
        {
            // "Old name" carries the GIS point with longitude 4.9 and latitude 52.5, matching the
            // file's coordinates for "Renamed", so their geo-positions compare equal.
            this.site.AddHardware(this.site.Recorder1, "Same", "10.0.0.2", "00-11-22-33-44-02");
            this.site.AddHardware(this.site.Recorder1, "Old name", "10.0.0.3", "00-11-22-33-44-03", "POINT (4.9 52.5 0)");
            // The other maker's hardware has no MAC address, and the I/O module has no camera;
            // neither is matched by a file row.
            this.site.AddHardware(this.site.Recorder1, "Other maker", "10.0.0.7", null);
            this.site.AddIoModule(this.site.Recorder1, "I/O module", "10.0.0.8", "00-11-22-33-44-08");
            this.site.AddDevice("10.0.0.1", "00-11-22-33-44-01");
            this.site.AddDevice("10.0.0.2", "00-11-22-33-44-02");
            this.site.AddDevice("10.0.0.3", "00-11-22-33-44-03", null);
            // Only the MAC format differs for "Renamed" ("001122334403"), yet it still matches
            // "Old name" at 10.0.0.3.
            this.site.WriteProject(
                NewCamera,
                "<camera name=\"Same\" ip=\"10.0.0.2\" mac=\"00-11-22-33-44-02\" user=\"service\" password=\"pw\" recorder=\"Recorder 1\" />",
                "<camera name=\"Renamed\" ip=\"10.0.0.3\" mac=\"001122334403\" user=\"service\" recorder=\"Recorder 2\" latitude=\"52.5\" longitude=\"4.9\" />",
                "<camera name=\"Bad\" ip=\"not a host\" mac=\"00-11-22-33-44-04\" recorder=\"Recorder 1\" />");
            // The plug-in is started before each test so that ImporterPlugin.ServiceProvider
            // resolves the screen's services.
            ImporterSite.StartPlugin();
        }

        public void Dispose() => this.site.Dispose();

        [Fact]
        public void InitAddsTheItemNodeWhoseScreenWorksOnTheSite()
        {
            var plugin = ImporterSite.StartPlugin();

            // Init adds exactly one item node, placed under Options, and it carries one security
            // action.
            var node = Assert.Single(plugin.ItemNodes);
            Assert.Equal(ImporterPlugin.ItemIxdalinProjectAssistantImporterKind, node.Kind);
            Assert.Equal("ImporterItemManager", node.ItemManager.GetType().Name);
            Assert.Equal("BOSCHPAIMPORT", Assert.Single(node.SecurityActions).Id);
            Assert.Equal(PlacementHint.Options, node.PlacementHint);

            // The view model that GenerateOverviewUserControl binds the screen to.
            var screen = ImporterPlugin.ServiceProvider.GetRequiredService<ImporterViewModel>();
            // The file selection screen and the main screen share one progress view model, so
            // errors and busy state show in both.
            Assert.Same(screen.FileSelectionViewModel.ProgressAndStatusViewModel, screen.ProgressAndStatusViewModel);
            Assert.Equal(new[] { "Recorder 1", "Recorder 2" }, ((ImportDataTableViewModel)screen.ImportDataTableViewModel).RecordingServer.Select(r => r.Name));
            // Import cannot start before a file has been loaded.
            Assert.False(screen.StartImportCommand.CanExecute(null));

            // Started for the Administration environment, the plug-in adds no item node.
            Assert.Empty(ImporterSite.StartPlugin(EnvironmentType.Administration).ItemNodes);
        }

        [Fact]
        public async Task ALoadedFileComesFirstInTheRecentFilesTheOptionsKeep()
        {
            var storage = ImporterPlugin.ServiceProvider.GetRequiredService<IStorageService>();
            // Ten old paths fill the recent-files list to its length before the load.
            await storage.StoreLastOpenedFilesAsync(Enumerable.Range(1, 10).Select(i => "old" + i).ToList().AsReadOnly());
            var files = ImporterSite.OpenScreen(this.site.ProjectPath, "s3cret");

            await files.LoadDataCommand.ExecuteAsync(null);

            // The loaded path goes first and the list stays at ten entries, so "old10" drops off
            // the end.
            var expected = new[] { this.site.ProjectPath }.Concat(Enumerable.Range(1, 9).Select(i => "old" + i));
            Assert.Equal(expected, files.LastOpenedFiles);
            // A screen opened again reads the same list back from storage.
            Assert.Equal(expected, ImporterSite.OpenScreen("*.bpassist", string.Empty).LastOpenedFiles);
        }

        [Fact]
        public async Task LoadingMatchesTheFilesCamerasWithTheSitesCamerasAndRecorders()
        {
            var files = ImporterSite.OpenScreen(this.site.ProjectPath, "s3cret");

            await files.LoadDataCommand.ExecuteAsync(null);

            Assert.Empty(files.ProgressAndStatusViewModel.ErrorMessages);
            Assert.True(files.ProjectLoaded);
            var items = ImporterSite.Model.ImportItems.Values.ToDictionary(i => i.Source.Unitname);
            // States follow the site. "New" is unknown, "Same" equals a site unit and is skipped,
            // "Renamed" differs and overrides, and "Bad" has an unusable IP.
            Assert.Equal((DataItemState.New, ImportAction.CreateNew), (items["New"].State, items["New"].ImportAction));
            Assert.Equal((DataItemState.Duplicate, ImportAction.Skip), (items["Same"].State, items["Same"].ImportAction));
            Assert.Equal((DataItemState.Correct, ImportAction.Override), (items["Renamed"].State, items["Renamed"].ImportAction));
            Assert.Equal((DataItemState.Invalid, ImportAction.Skip), (items["Bad"].State, items["Bad"].ImportAction));
            Assert.Equal(("Old name", "10.0.0.3", "Recorder 1"), (items["Renamed"].Destination!.Unitname, items["Renamed"].Destination!.IP, items["Renamed"].Destination!.RecordingServer.Name));
            // The source keeps the file's Recorder 2, which the import later moves the hardware
            // to.
            Assert.Equal(this.site.Recorder2.FQID.ObjectId, items["Renamed"].Source.RecordingServer.Id);
        }

        [Fact]
        public async Task AWrongPasswordLoadsNothingAndItsErrorGoesWithTheNextPath()
        {
            var files = ImporterSite.OpenScreen(this.site.ProjectPath, "wrong");

            await files.LoadDataCommand.ExecuteAsync(null);

            Assert.False(files.ProjectLoaded);
            Assert.Empty(files.CamerasToImport);
            // A wrong password loads no rows and shows only the decryption error.
            Assert.Equal(new[] { Strings.DefaultReaderService_Label_ErrorDecryption }, files.ProgressAndStatusViewModel.ErrorMessages);
            // Choosing another path clears the previous path's errors.
            files.ProjectPath = this.site.ProjectPath + ".other";
            Assert.Empty(files.ProgressAndStatusViewModel.ErrorMessages);
        }

        [Fact]
        public async Task ValidationScansEachRowOnEachRecorderWithProgressAndTimeLeft()
        {
            NetworkDevice.All.RemoveAll(d => d.Address == "10.0.0.1");
            this.site.AddDevice("10.0.0.1", "00-11-22-33-44-01", "pw", this.site.Recorder1);
            NetworkDevice.All.Single(d => d.Address == "10.0.0.3").MacAddress = "00-11-22-33-44-99";
            var files = ImporterSite.OpenScreen(this.site.ProjectPath, "s3cret", validate: true);
            var reports = new ConcurrentQueue<ProgressData>();
            ((ProgressAndStatusViewModel)files.ProgressAndStatusViewModel).PropertyChanged += (s, e) => reports.Enqueue(files.ProgressAndStatusViewModel.ProgressData!);

            await files.LoadDataCommand.ExecuteAsync(null);

            var items = ImporterSite.Model.ImportItems.Values.ToDictionary(i => i.Source.Unitname);
            Assert.Equal(new[] { this.site.Recorder1.FQID.ObjectId }, items["New"].AvailableRecordingServer);
            // Recorder 2's scan of "New" fails and keeps its message per recorder id, while the
            // row stays New.
            Assert.Equal("No hardware answered at 10.0.0.1", items["New"].FaultyRecordingServer[this.site.Recorder2.FQID.ObjectId]);
            Assert.Equal(DataItemState.New, items["New"].State);
            // "Same" is a skipped duplicate, so no recorder scans it.
            Assert.Equal((0, 0), (items["Same"].AvailableRecordingServer.Count, items["Same"].FaultyRecordingServer.Count));
            Assert.Equal(DataItemState.Error, items["Renamed"].State);
            Assert.Equal("WARNING: Mac address mismatch at \"10.0.0.3\".\nMILESTONE CONFIGURATION HAS NOT BEEN IMPORTED!\n\nExpected \"00-11-22-33-44-03\"\nFound \"00-11-22-33-44-99\"", items["Renamed"].ErrorText);

            // Two rows on two recorders: each of the four scans is reported with the time left.
            bool Validating(ProgressData? r) => r?.Label == Strings.MilestoneAccessLayer_Label_ValidatingData;
            // Progress arrives through PropertyChanged, possibly after the load returns, so the
            // test polls for up to 2 s for a validating report.
            Assert.True(SpinWait.SpinUntil(() => reports.Any(Validating), 2000));
            // Two rows scanned on two recorders give at most 4 steps, and each report's value lies
            // in 1..Max with a non-negative time left.
            Assert.All(reports.Where(Validating), r => Assert.True(r.Value >= 1 && r.Value <= r.Max && r.Max <= 4 && r.Eta >= TimeSpan.Zero));
        }

        [Fact]
        public async Task CancellingTheValidationLoadsNothing()
        {
            // Every device answers after 2 s, so the validation is still running when cancel is
            // pressed 300 ms into the load.
            NetworkDevice.All.ForEach(d => d.ResponseTime = TimeSpan.FromSeconds(2));
            var files = ImporterSite.OpenScreen(this.site.ProjectPath, "s3cret", validate: true);

            var load = files.LoadDataCommand.ExecuteAsync(null);
            await Task.Delay(300);
            Assert.True(files.ProgressAndStatusViewModel.Busy);
            ((ProgressAndStatusViewModel)files.ProgressAndStatusViewModel).CancelCommand.Execute(null);
            await load;

            Assert.False(files.ProjectLoaded);
            Assert.False(files.ProgressAndStatusViewModel.Busy);
            // After the cancel only the cancel-load error is shown, and the screen is no longer
            // busy.
            Assert.Equal(new[] { Strings.FileSelectionViewModel_Label_ErrorCancelLoad }, files.ProgressAndStatusViewModel.ErrorMessages);
        }

        [Fact]
        public async Task TheGridComparesAndFiltersTheRows()
        {
            await ImporterSite.OpenScreen(this.site.ProjectPath, "s3cret").LoadDataCommand.ExecuteAsync(null);
            var grid = (ImportDataTableViewModel)ImporterPlugin.ServiceProvider.GetRequiredService<IImportDataTableViewModel>();
            // Each item is wrapped in the row view model that the grid binds to, keyed by the
            // file's unit name.
            var rows = grid.CamerasToImport.Values.ToDictionary(i => i.Source.Unitname, i => new ImportDataTableRowViewModel(i));

            var diff = rows["Renamed"].ItemSourceDestinationDiff.ToDictionary(d => d.Name);
            Assert.Equal(("Renamed", "Old name", false), (diff["Unit Name"].SourceValue, diff["Unit Name"].DestinationValue, diff["Unit Name"].IsEqual));
            Assert.Equal(("Recorder 2", "Recorder 1", false), (diff["Recording Server"].SourceValue, diff["Recording Server"].DestinationValue, diff["Recording Server"].IsEqual));
            // Latitude 52.5 becomes 52°30'00" because 0.5° is 30', and longitude 4.9 becomes
            // 4°54'00" because 0.9° is 54'. It equals the site's stored point.
            Assert.Equal(("52°30'00\"N 4°54'00\"E  0m", true), (diff["Geo-Position"].SourceValue, diff["Geo-Position"].IsEqual));
            Assert.All(rows["Same"].ItemSourceDestinationDiff, d => Assert.True(d.IsEqual));

            // The grid's collection view (WPF) filters with ViewFilter: duplicates are hidden at first.
            var filter = typeof(ImportDataTableViewModel).GetMethod("ViewFilter", BindingFlags.Instance | BindingFlags.NonPublic)!;
            // ViewFilter is private and called by reflection on each row; the sorted names of the
            // rows it accepts are returned.
            string[] Shown() => rows.Where(r => (bool)filter.Invoke(grid, new object[] { r.Value })!).Select(r => r.Key).OrderBy(n => n).ToArray();
            // At first the filter hides duplicates, so "Same" is missing.
            Assert.Equal(new[] { "Bad", "New", "Renamed" }, Shown());
            grid.FilterShowState[DataItemState.Duplicate] = true;
            grid.ShowOnlyProblemItems = true;
            // With problem rows only, "Renamed" (Correct) drops out, and "Same" stays hidden
            // though duplicates are allowed.
            Assert.Equal(new[] { "Bad", "New" }, Shown());
            grid.ShowOnlyProblemItems = false;
            // The free text "Old" matches the destination name "Old name" of the "Renamed" row.
            grid.FreeTextFilter = "Old";
            Assert.Equal(new[] { "Renamed" }, Shown());
        }

        [Fact]
        public async Task TheActionAndRecorderAreSetForTheSelectedRows()
        {
            await ImporterSite.OpenScreen(this.site.ProjectPath, "s3cret").LoadDataCommand.ExecuteAsync(null);
            var grid = (ImportDataTableViewModel)ImporterPlugin.ServiceProvider.GetRequiredService<IImportDataTableViewModel>();
            var items = grid.CamerasToImport.Values.ToDictionary(i => i.Source.Unitname);
            var changed = 0;
            grid.ImportItemChanged += (s, e) => changed++;
            // The selection passed to a command is a list of row view models, as the grid's
            // selected items would be.
            IList<object> Select(params string[] names) => names.Select(n => (object)new ImportDataTableRowViewModel(items[n])).ToList();

            grid.SetToAction = ImportAction.Override;
            // Override is requested for three rows, but only "Same" takes it: "New" stays
            // CreateNew and "Bad" stays Skip.
            grid.SetImportActionForCommand.Execute(Select("New", "Same", "Bad"));
            grid.SetToRecorder = grid.RecordingServer.Single(r => r.Name == "Recorder 2");
            // The recorder command moves only the source of "New" to Recorder 2; "Same" keeps
            // Recorder 1.
            grid.SetRecorderForCommand.Execute(Select("New"));

            Assert.Equal(new[] { ImportAction.CreateNew, ImportAction.Override, ImportAction.Skip }, new[] { "New", "Same", "Bad" }.Select(n => items[n].ImportAction).ToArray());
            Assert.Equal(this.site.Recorder2.FQID.ObjectId, items["New"].Source.RecordingServer.Id);
            Assert.Equal(this.site.Recorder1.FQID.ObjectId, items["Same"].Source.RecordingServer.Id);
            // Across both commands exactly two ImportItemChanged events are raised.
            Assert.Equal(2, changed);
        }

        [Fact]
        public async Task TheImportAddsUpdatesAndRecreatesCamerasOnTheSiteWithAnErrorPerFailedRow()
        {
            this.site.WriteProject(NewCamera,
                "<camera name=\"Same\" ip=\"10.0.0.2\" mac=\"00-11-22-33-44-02\" user=\"service\" password=\"pw\" recorder=\"Recorder 1\" />",
                "<camera name=\"Renamed\" ip=\"10.0.0.3\" mac=\"001122334403\" user=\"service\" recorder=\"Recorder 2\" />",
                "<camera name=\"Away\" ip=\"10.0.0.9\" mac=\"00-11-22-33-44-09\" recorder=\"Recorder 1\" />");
            await ImporterSite.OpenScreen(this.site.ProjectPath, "s3cret").LoadDataCommand.ExecuteAsync(null);
            var model = ImporterSite.Model;
            var items = model.ImportItems.Values.ToDictionary(i => i.Source.Unitname);
            // The original "Same" item is kept so the test can prove that it is replaced.
            var same = Configuration.Instance.Items.Single(i => i.Name == "Same");
            // Setting CreateNew on an existing unit makes the import recreate its hardware.
            items["Same"].ImportAction = ImportAction.CreateNew;

            // ImportItemsAsync returns the errors of failed rows and marks those rows as Error
            // with the same text.
            var errors = await model.ImportItemsAsync(new Progress<ProgressData>(), CancellationToken.None);

            Assert.Equal("Failed to add Problem or Priority Camera", Assert.Single(errors).Message);
            Assert.Equal((DataItemState.Error, "Failed to add Problem or Priority Camera"), (items["Away"].State, items["Away"].ErrorText));
            var added = Configuration.Instance.Items.Single(i => i.Name == "New");
            // New hardware goes under Recorder 1 with its IP turned into an http URL, a fixed
            // description, and the enabled flag set.
            Assert.Equal((this.site.Recorder1.FQID.ObjectId, "http://10.0.0.1/", "Created by Project Assistant Plugin", "True"),
                (added.FQID.ParentId, added.Properties["Address"], added.Properties["Description"], added.Properties["Enabled"]));
            // The new hardware gets exactly one camera, named after the unit and carrying the
            // file's position.
            var camera = Assert.Single(ImporterSite.Under(added, Kind.Camera));
            Assert.Equal(("New - Camera 1", "True"), (camera.Name, camera.Properties["Enabled"]));
            Assert.StartsWith("POINT (4.9", camera.Properties["GisPoint"]);
            // Imported cameras are collected in one camera group, whose Members lists the new
            // camera's id.
            var group = Configuration.Instance.GetItemsByKind(Kind.CameraGroup).Single();
            Assert.Equal("Project Assistant Plugin", group.Name);
            Assert.Contains(camera.FQID.ObjectId.ToString(), group.Properties["Members"]);

            var renamed = Configuration.Instance.Items.Single(i => i.Name == "Renamed");
            // The override moves "Renamed" under Recorder 2 and renames its camera after the new
            // unit name.
            Assert.Equal(this.site.Recorder2.FQID.ObjectId, renamed.FQID.ParentId);
            Assert.Equal("Renamed - Camera 1", Assert.Single(ImporterSite.Under(renamed, Kind.Camera)).Name);
            var recreated = Configuration.Instance.Items.Single(i => i.Name == "Same");
            // The recreated "Same" is a new item, and the old one is left without children.
            Assert.NotSame(same, recreated);
            Assert.Empty(same.GetChildren());
            var module = Configuration.Instance.Items.Single(i => i.Name == "I/O module");
            // The I/O module, which no file row matched, stays on Recorder 1 with its two
            // children.
            Assert.Equal((this.site.Recorder1.FQID.ObjectId, 2), (module.FQID.ParentId, module.GetChildren().Count));
        }
    }
}
