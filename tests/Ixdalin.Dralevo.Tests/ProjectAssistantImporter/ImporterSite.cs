using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Services;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using Xunit;
using ImporterPlugin = Ixdalin.Dralevo.ProjectAssistantImporter.MilestonePlugin.Client.PluginDefinition;

namespace Ixdalin.Dralevo.Tests.ProjectAssistantImporter
{
    [CollectionDefinition("Importer host", DisableParallelization = true)]
    public class ImporterHostCollection
    {
    }

    /// <summary>
    /// Plays the host of the importer plug-in: a site with two recording servers that have the
    /// Ixdalin drivers, the devices on their network, a project file, and the plug-in after Init.
    /// </summary>
    internal sealed class ImporterSite : IDisposable
    {
        public const int Cpp13Driver = 809;

        public ImporterSite()
        {
            Configuration.Instance.Clear();
            NetworkDevice.All.Clear();
            var site = new ServerId(Guid.NewGuid());
            EnvironmentManager.Instance.MasterSite = new FQID(site, Guid.Empty, site.Id, Kind.Server);
            Recorder1 = AddRecorder("Recorder 1");
            Recorder2 = AddRecorder("Recorder 2");
            Configuration.Instance.SaveOptionsConfiguration(ImporterPlugin.PluginGuid, true, null);
        }

        public Item Recorder1 { get; }
        public Item Recorder2 { get; }
        public string ProjectPath { get; } = Path.GetTempFileName();

        public void Dispose() => File.Delete(ProjectPath);

        /// <summary>
        /// What the host does: it constructs the plug-in and calls Init. The Icon initialiser loads a
        /// WPF resource, which Mono lacks, so the construction is played without initialisers.
        /// </summary>
        public static ImporterPlugin StartPlugin(EnvironmentType environment = EnvironmentType.SmartClient)
        {
            EnvironmentManager.Instance.EnvironmentType = environment;
            var plugin = (ImporterPlugin)FormatterServices.GetUninitializedObject(typeof(ImporterPlugin));
            typeof(ImporterPlugin).GetField("<ItemNodes>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(plugin, new List<ItemNode>());
            plugin.Init();
            return plugin;
        }

        /// <summary>
        /// The file selection of the importer screen. Not reached through ImporterViewModel: on a load
        /// that one rebuilds the grid's WPF collection view, which Mono lacks.
        /// </summary>
        public static FileSelectionViewModel OpenScreen(string path, string password, bool validate = false)
        {
            var files = (FileSelectionViewModel)ImporterPlugin.ServiceProvider.GetRequiredService<IFileSelectionViewModel>();
            files.ProjectPath = path;
            files.ProjectPassword = password;
            files.ValidateDataOnLoad = validate;
            return files;
        }

        public static IImportDataModelService Model => ImporterPlugin.ServiceProvider.GetRequiredService<IImportDataModelService>();

        public void WriteProject(params string[] cameras)
            => File.WriteAllText(ProjectPath, "<project password=\"s3cret\">" + string.Concat(cameras) + "</project>");

        public NetworkDevice AddDevice(string ip, string mac, string? password = "pw", params Item[] reachedFrom)
        {
            var device = new NetworkDevice { Address = ip, MacAddress = mac, DriverNumber = Cpp13Driver, UserName = "service", Password = password };
            device.RecordingServers.AddRange(reachedFrom.Select(r => r.FQID.ObjectId));
            NetworkDevice.All.Add(device);
            return device;
        }

        /// <summary>A hardware already on the recorder, with one camera at the position given.</summary>
        public Item AddHardware(Item recorder, string name, string ip, string? mac, string gisPoint = "POINT EMPTY")
        {
            var hardware = Add(new Item(new FQID(recorder.FQID.ServerId, recorder.FQID.ObjectId, Guid.NewGuid(), Kind.Hardware), name));
            hardware.Properties["Address"] = "http://" + ip + "/";
            hardware.Properties["UserName"] = "service";
            hardware.Properties["Password"] = "pw";
            if (mac != null)
            {
                hardware.Properties["GmsCamMac"] = mac;
                Add(new Item(new FQID(recorder.FQID.ServerId, hardware.FQID.ObjectId, Guid.NewGuid(), Kind.Camera), "Camera")).Properties["GisPoint"] = gisPoint;
            }

            return hardware;
        }

        /// <summary>An I/O module on the recorder: a hardware with its MAC, an input and an output, and no camera.</summary>
        public Item AddIoModule(Item recorder, string name, string ip, string mac)
        {
            var module = AddHardware(recorder, name, ip, null);
            module.Properties["GmsCamMac"] = mac;
            Add(new Item(new FQID(recorder.FQID.ServerId, module.FQID.ObjectId, Guid.NewGuid(), Kind.InputEvent), "Input"));
            Add(new Item(new FQID(recorder.FQID.ServerId, module.FQID.ObjectId, Guid.NewGuid(), Kind.Output), "Output"));
            return module;
        }

        public static List<Item> Under(Item parent, Guid kind) => parent.GetChildren().Where(i => i.FQID.Kind == kind).ToList();

        private static Item AddRecorder(string name)
        {
            var server = new ServerId(Guid.NewGuid());
            var recorder = Add(new Item(new FQID(server, Guid.Empty, server.Id, Kind.Server), name));
            foreach (var (number, group) in new[] { (Cpp13Driver, "Ixdalin"), (676, "Ixdalin"), (100, "Other") })
            {
                var driver = Add(new Item(new FQID(server, server.Id, Guid.NewGuid(), Kind.HardwareDriver), group + " " + number));
                driver.Properties["Number"] = number.ToString();
                driver.Properties["GroupName"] = group;
            }

            return recorder;
        }

        private static Item Add(Item item)
        {
            Configuration.Instance.AddItem(item);
            return item;
        }
    }
}
