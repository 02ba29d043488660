// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): the values of a configuration
// item's settings, by key.
using System;

namespace VideoOS.Platform.ConfigurationItems
{
    public class ConfigurationApiProperties
    {
        private readonly Func<string, string> _read;

        internal ConfigurationApiProperties(Func<string, string> read)
        {
            _read = read;
        }

        /// <summary>The setting's value, or null when it has none.</summary>
        public string GetValue(string key)
        {
            return _read(key);
        }
    }
}
