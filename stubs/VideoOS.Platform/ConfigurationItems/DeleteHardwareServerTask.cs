// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): deletes a hardware of a recording server with its devices.
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    public class DeleteHardwareServerTask
    {
        private readonly Item _recorder;

        internal DeleteHardwareServerTask(Item recorder)
        {
            _recorder = recorder;
        }

        /// <summary>The recorder's hardware that can be chosen: name to path.</summary>
        public Dictionary<string, string> ItemSelectionValues => new HardwareFolder(_recorder).Hardwares.ToDictionary(h => h.Name + " (" + h.Path + ")", h => h.Path);

        public string ItemSelection { get; set; }

        public ServerTask ExecuteDefault()
        {
            return new ServerTask(task =>
            {
                var hardware = ItemEdit.Find(ItemSelection);
                if (hardware == null || hardware.FQID.ParentId != _recorder.FQID.ObjectId)
                    return "No such hardware on the recording server";
                foreach (var device in hardware.GetChildren())
                    Configuration.Instance.RemoveItem(device);
                Configuration.Instance.RemoveItem(hardware);
                return null;
            });
        }
    }
}
