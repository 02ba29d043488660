// Stand-in for the host SDK (VideoOS.Platform.Admin): the properties a tab plug-in keeps for an
// item, kept per item and plug-in.
using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Admin
{
    public class AssociatedProperties
    {
        private static readonly Dictionary<string, Dictionary<string, string>> _kept = new Dictionary<string, Dictionary<string, string>>();

        public AssociatedProperties(Item item, Guid pluginId)
        {
            var key = item.FQID.ObjectId + "/" + pluginId;
            lock (_kept)
            {
                if (!_kept.TryGetValue(key, out var properties))
                    _kept[key] = properties = new Dictionary<string, string>();
                Properties = properties;
            }
        }

        public Dictionary<string, string> Properties { get; }
    }
}
