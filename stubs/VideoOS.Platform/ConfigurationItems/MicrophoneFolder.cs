// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): the Microphone devices of a hardware.
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    public class MicrophoneFolder
    {
        private readonly Item _owner;

        internal MicrophoneFolder(Item owner)
        {
            _owner = owner;
        }

        public List<Microphone> Microphones => ItemEdit.Members(_owner, Kind.Microphone).Select(i => new Microphone(i)).ToList();
    }
}
