// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): the InputEvent devices of a hardware.
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    public class InputEventFolder
    {
        private readonly Item _owner;

        internal InputEventFolder(Item owner)
        {
            _owner = owner;
        }

        public List<InputEvent> InputEvents => ItemEdit.Members(_owner, Kind.InputEvent).Select(i => new InputEvent(i)).ToList();
    }
}
