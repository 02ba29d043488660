// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): a hardware's configuration,
// read from the site's hardware item: "Model" and "Address" properties, the others its driver
// settings.
using System;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    public class Hardware
    {
        public Hardware(ServerId serverId, string path)
        {
            var id = new Guid(path.Substring(path.IndexOf('[') + 1).TrimEnd(']'));
            var item = Configuration.Instance.GetItem(new FQID(serverId, Guid.Empty, id, Kind.Hardware)) ?? throw new ArgumentException("No such hardware");
            _edit = new ItemEdit(item);
            item.Properties.TryGetValue("Model", out var model);
            item.Properties.TryGetValue("Address", out var address);
            Model = model;
            Address = address;
            HardwareDriverSettingsFolder = new HardwareDriverSettingsFolder(item);
            Guid = id;
        }

        public string Model { get; }
        public string Address { get; set; }
        public HardwareDriverSettingsFolder HardwareDriverSettingsFolder { get; }

        public Guid Guid { get; }

        private readonly ItemEdit _edit;

        public ServerId ServerId => _edit.SiteItem.FQID.ServerId;
        public string Path => "Hardware[" + _edit.SiteItem.FQID.ObjectId + "]";
        public string Name { get => _edit["Name"]; set => _edit["Name"] = value; }
        public string Description { get => _edit["Description"]; set => _edit["Description"] = value; }
        public string UserName { get => _edit["UserName"]; set => _edit["UserName"] = value; }
        public bool Enabled { get => _edit["Enabled"] == "True"; set => _edit["Enabled"] = value.ToString(); }
        public CameraFolder CameraFolder => new CameraFolder(_edit.SiteItem);
        public MetadataFolder MetadataFolder => new MetadataFolder(_edit.SiteItem);
        public InputEventFolder InputEventFolder => new InputEventFolder(_edit.SiteItem);
        public OutputFolder OutputFolder => new OutputFolder(_edit.SiteItem);
        public MicrophoneFolder MicrophoneFolder => new MicrophoneFolder(_edit.SiteItem);
        public SpeakerFolder SpeakerFolder => new SpeakerFolder(_edit.SiteItem);

        public void Save()
        {
            _edit["Address"] = Address;
            _edit.Save();
        }

        public ServerTask ReadPasswordHardware()
        {
            return new ServerTask(task =>
            {
                task.SetProperty("Password", _edit.SiteItem.Properties.TryGetValue("Password", out var password) ? password : "");
                return null;
            });
        }

        public MoveHardwareServerTask MoveHardware()
        {
            return new MoveHardwareServerTask(_edit.SiteItem);
        }

        public ChangePasswordHardwareServerTask ChangePasswordHardware()
        {
            return new ChangePasswordHardwareServerTask(_edit.SiteItem);
        }

        /// <summary>
        /// In this stub, ValidatedOk only says whether the hardware item is still in the site
        /// configuration, whereas the real SDK checks the item's settings on the server and reports
        /// any errors in the result.
        /// </summary>
        public ValidateResult ValidateItem()
        {
            return new ValidateResult { ValidatedOk = Configuration.Instance.Items.Contains(_edit.SiteItem) };
        }
    }
}
