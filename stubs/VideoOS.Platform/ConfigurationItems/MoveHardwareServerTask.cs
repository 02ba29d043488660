// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): moves a hardware with its devices to another recording server.
namespace VideoOS.Platform.ConfigurationItems
{
    public class MoveHardwareServerTask
    {
        private readonly Item _hardware;

        internal MoveHardwareServerTask(Item hardware)
        {
            _hardware = hardware;
        }

        /// <summary>Path of the recording server to move to.</summary>
        public string DestinationRecordingServer { get; set; }

        public ServerTask ExecuteDefault()
        {
            return new ServerTask(task =>
            {
                var recorder = ItemEdit.Find(DestinationRecordingServer);
                if (recorder == null || recorder.FQID.Kind != Kind.Server)
                    return "No such recording server";
                foreach (var device in _hardware.GetChildren())
                    device.FQID.ServerId = recorder.FQID.ServerId;
                _hardware.FQID.ServerId = recorder.FQID.ServerId;
                _hardware.FQID.ParentId = recorder.FQID.ObjectId;
                return null;
            });
        }
    }
}
