// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): the keys of a configuration
// item's settings and their values.
using System;
using System.Collections.Generic;

namespace VideoOS.Platform.ConfigurationItems
{
    public class ConfigurationApiProperties
    {
        private readonly Func<string, string> _read;

        internal ConfigurationApiProperties(Func<string, string> read, List<string> keys)
        {
            _read = read;
            KeysFullName = keys;
        }

        public List<string> KeysFullName { get; }

        /// <summary>The setting's value, or null when it has none.</summary>
        public string GetValue(string key)
        {
            return _read(key);
        }
    }
}
