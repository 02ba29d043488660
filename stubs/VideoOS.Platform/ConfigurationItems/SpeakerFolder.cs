// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): the Speaker devices of a hardware.
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    public class SpeakerFolder
    {
        private readonly Item _owner;

        internal SpeakerFolder(Item owner)
        {
            _owner = owner;
        }

        public List<Speaker> Speakers => ItemEdit.Members(_owner, Kind.Speaker).Select(i => new Speaker(i)).ToList();
    }
}
