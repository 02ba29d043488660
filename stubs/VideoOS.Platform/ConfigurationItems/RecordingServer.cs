// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): a recording server; its Id is
// the id of the server its devices name in their FQID.
namespace VideoOS.Platform.ConfigurationItems
{
    public class RecordingServer
    {
        private readonly Item _item;

        internal RecordingServer(Item item)
        {
            _item = item;
        }

        public string Id => _item.FQID.ObjectId.ToString();

        public HardwareFolder HardwareFolder => new HardwareFolder(_item);
    }
}
