// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): the Output devices of a hardware.
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    public class OutputFolder
    {
        private readonly Item _owner;

        internal OutputFolder(Item owner)
        {
            _owner = owner;
        }

        public List<Output> Outputs => ItemEdit.Members(_owner, Kind.Output).Select(i => new Output(i)).ToList();
    }
}
