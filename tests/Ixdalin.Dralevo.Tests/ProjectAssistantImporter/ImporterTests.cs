using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Exceptions;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Models;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Services;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Translation;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.ViewModels;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Ixdalin.Dralevo.Tests.ProjectAssistantImporter
{
    public sealed class ImporterTests : IDisposable
    {
        private static readonly RecorderServerData Recorder1 = new(Guid.NewGuid(), "Recorder 1");
        private static readonly RecorderServerData Recorder2 = new(Guid.NewGuid(), "Recorder 2");

        private readonly string path = Path.GetTempFileName();
        private readonly FakeSystem system = new();

        public ImporterTests()
        {
            // A new camera, one the system holds unchanged, one it holds under another name on
            // another server, and one with an unusable IP.
            File.WriteAllText(this.path, @"<project password=""s3cret"">
  <camera name=""New"" ip=""10.0.0.1"" mac=""00:11:22:33:44:01"" recorder=""Recorder 1"" latitude=""52.5"" platform=""CPP13"" channels=""2"" />
  <camera name=""Same"" ip=""10.0.0.2"" mac=""00-11-22-33-44-02"" user=""service"" password=""pw"" recorder=""Recorder 1"" />
  <camera name=""Renamed"" ip=""10.0.0.3"" mac=""001122334403"" recorder=""Recorder 2"" />
  <camera name=""Bad"" ip=""not a host"" mac=""00-11-22-33-44-04"" recorder=""Recorder 1"" />
</project>");
            this.system.Cameras.Add(Camera("Same", "10.0.0.2", "00-11-22-33-44-02", "pw", Recorder1));
            this.system.Cameras.Add(Camera("Old name", "10.0.0.3", "00-11-22-33-44-03", null, Recorder1));
        }

        public void Dispose() => File.Delete(this.path);

        [Fact]
        public async Task LoadingTheFileMatchesItsCamerasWithTheSystemAndPutsItFirstInTheRecentFiles()
        {
            var service = new ImportDataModelService(this.system, new DefaultReaderService());
            using var vm = new FileSelectionViewModel(NullLogger<FileSelectionViewModel>.Instance, service, service, new ProgressAndStatusViewModel());
            vm.ProjectPath = this.path;
            vm.ProjectPassword = "s3cret";

            await vm.LoadDataCommand.ExecuteAsync(null);

            Assert.Empty(vm.ProgressAndStatusViewModel.ErrorMessages);
            Assert.True(vm.ProjectLoaded);
            var items = vm.CamerasToImport.Values.ToDictionary(i => i.Source.Unitname);
            Assert.Equal((DataItemState.New, ImportAction.CreateNew), (items["New"].State, items["New"].ImportAction));
            Assert.Equal((DataItemState.Duplicate, ImportAction.Skip), (items["Same"].State, items["Same"].ImportAction));
            Assert.Equal((DataItemState.Correct, ImportAction.Override), (items["Renamed"].State, items["Renamed"].ImportAction));
            Assert.Equal((DataItemState.Invalid, ImportAction.Skip), (items["Bad"].State, items["Bad"].ImportAction));

            var source = items["New"].Source;
            Assert.Equal("00-11-22-33-44-01", source.MAC);
            Assert.Equal(Recorder1.Id, source.RecordingServer.Id);
            Assert.Equal(52.5 * Math.PI / 180, source.GeoPosition.Latitude, 9);
            Assert.Equal(new DeviceCaps(DeviceTypes.Unknown, PlatformTypes.CPP13, false, 2), source.DeviceInfo);
            Assert.Equal(Recorder2.Id, items["Renamed"].Source.RecordingServer.Id);
            Assert.Equal("pw", new NetworkCredential(string.Empty, items["Same"].Source.Password).Password);

            // Only the items the import would change are scanned.
            Assert.Equal(new[] { "New", "Renamed" }, this.system.Validated.OrderBy(n => n));

            // The storage keeps the first ten distinct paths, so the newest must come first.
            Assert.Equal(this.path, vm.LastOpenedFiles[0]);
        }

        [Fact]
        public async Task AWrongPasswordLoadsNothingAndItsErrorGoesWithTheNextPath()
        {
            var service = new ImportDataModelService(this.system, new DefaultReaderService());
            using var vm = new FileSelectionViewModel(NullLogger<FileSelectionViewModel>.Instance, service, service, new ProgressAndStatusViewModel());
            vm.ProjectPath = this.path;
            vm.ProjectPassword = "wrong";

            await vm.LoadDataCommand.ExecuteAsync(null);

            Assert.False(vm.ProjectLoaded);
            Assert.Empty(vm.CamerasToImport);
            Assert.Equal(new[] { Strings.DefaultReaderService_Label_ErrorDecryption }, vm.ProgressAndStatusViewModel.ErrorMessages);

            vm.ProjectPath = this.path + ".other";

            Assert.Empty(vm.ProgressAndStatusViewModel.ErrorMessages);
        }

        [Theory]
        [InlineData(null, nameof(Strings.DefaultReaderService_Label_ErrorFileStream))]
        [InlineData("no project", nameof(Strings.DefaultReaderService_Label_ErrorFileFormat))]
        [InlineData("<project><camera ", nameof(Strings.DefaultReaderService_Label_ErrorFileFormat))]
        [InlineData("<project><camera ip=\"10.0.0.1\" /></project>", nameof(Strings.DefaultReaderService_Label_ErrorFileFormat))]
        [InlineData("<project><camera ip=\"10.0.0.1\" mac=\"nomac\" /></project>", nameof(Strings.DefaultReaderService_Label_ErrorFileFormat))]
        public void AFileThatCannotBeReadGivesItsReason(string? content, string reason)
        {
            File.Delete(this.path);
            if (content != null)
            {
                File.WriteAllText(this.path, content);
            }

            var ex = Assert.Throws<ReadException>(() => new DefaultReaderService().ReadCameras(this.path, null));

            Assert.Equal(Strings.ResourceManager.GetString(reason), ex.Message);
        }

        [Theory]
        [InlineData(DataItemState.New, ImportAction.Override, ImportAction.CreateNew)]
        [InlineData(DataItemState.Invalid, ImportAction.CreateNew, ImportAction.Skip)]
        [InlineData(DataItemState.Invalid, ImportAction.Override, ImportAction.Skip)]
        [InlineData(DataItemState.Correct, ImportAction.Override, ImportAction.Override)]
        public void TheActionFollowsTheState(DataItemState state, ImportAction asked, ImportAction expected)
        {
            var item = new ImportItem { Source = Camera("A", "10.0.0.9", "00-11-22-33-44-09", null, Recorder1), State = state };

            item.ImportAction = asked;

            Assert.Equal(expected, item.ImportAction);
        }

        [Fact]
        public async Task TheImportAddsUpdatesOrRecreatesEachItemAndMarksTheFailedOnes()
        {
            var service = new ImportDataModelService(this.system, new DefaultReaderService());
            await service.LoadItemsFromFileAndVmsAsync(this.path, new NetworkCredential(string.Empty, "s3cret").SecurePassword, CancellationToken.None);
            var items = service.ImportItems.Values.ToDictionary(i => i.Source.Unitname);
            items["Same"].ImportAction = ImportAction.CreateNew;
            this.system.FailAddFor = "10.0.0.1";

            var errors = await service.ImportItemsAsync(new Progress<ProgressData>(), CancellationToken.None);

            Assert.Equal(
                new[] { "add 10.0.0.1 Recorder 1", "delete 10.0.0.2 Recorder 1", "add 10.0.0.2 Recorder 1", "set 10.0.0.3 Recorder 2" },
                this.system.Calls.OrderBy(c => c.Split(' ')[1]));
            Assert.Equal("failed 10.0.0.1", Assert.Single(errors).Message);
            Assert.Equal((DataItemState.Error, "failed 10.0.0.1"), (items["New"].State, items["New"].ErrorText));
            Assert.Equal(DataItemState.Duplicate, items["Same"].State);
        }

        private static CameraData Camera(string name, string ip, string mac, string? password, RecorderServerData recorder)
            => new(name, ip, mac, null, null, "service", password == null ? null : new NetworkCredential(string.Empty, password).SecurePassword, recorder);

        /// <summary>The system as the importer sees it: two recording servers and a list of cameras.</summary>
        private sealed class FakeSystem : ISystemAccessService
        {
            private ReadOnlyCollection<string> lastOpenedFiles = Enumerable.Range(1, 10).Select(i => "old" + i).ToList().AsReadOnly();

            public Collection<CameraData> Cameras { get; } = new();

            public List<string> Validated { get; } = new();

            public List<string> Calls { get; } = new();

            public string? FailAddFor { get; set; }

            public Task<VmsError?> AddCameraToAsync(Guid serverId, CameraData camera, string groupName, CancellationToken ct)
                => this.Call("add", serverId, camera, camera.IP == this.FailAddFor ? new VmsError("failed " + camera.IP) : null);

            public Task<VmsError?> DeleteCameraFromAsync(Guid serverId, CameraData camera, CancellationToken ct) => this.Call("delete", serverId, camera, null);

            public Task<VmsError?> SetCameraToAsync(Guid serverId, CameraData camera, CancellationToken ct) => this.Call("set", serverId, camera, null);

            public Task ValidateSourceDataAsync(Dictionary<PhysicalAddress, ImportItem> importItems, IProgress<ProgressData> progress, CancellationToken ct)
            {
                this.Validated.AddRange(importItems.Values.Select(i => i.Source.Unitname));
                return Task.CompletedTask;
            }

            public ReadOnlyCollection<RecorderServerData> GetRecordingServers() => new[] { Recorder1, Recorder2 }.ToList().AsReadOnly();

            public Task<Collection<CameraData>> GetCamerasAsync(CancellationToken ct) => Task.FromResult(this.Cameras);

            // Kept as the host's storage keeps it: the first ten distinct paths.
            public Task StoreLastOpenedFilesAsync(ReadOnlyCollection<string> pathsToStore)
            {
                this.lastOpenedFiles = pathsToStore.Distinct().Take(10).ToList().AsReadOnly();
                return Task.CompletedTask;
            }

            public Task<ReadOnlyCollection<string>> GetLastOpenedFilesAsync() => Task.FromResult(this.lastOpenedFiles);

            private Task<VmsError?> Call(string what, Guid serverId, CameraData camera, VmsError? result)
            {
                this.Calls.Add($"{what} {camera.IP} {this.GetRecordingServers().Single(r => r.Id == serverId).Name}");
                return Task.FromResult(result);
            }
        }
    }
}
