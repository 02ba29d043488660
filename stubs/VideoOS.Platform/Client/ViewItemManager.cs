// Stand-in for the host SDK (VideoOS.Platform.Client): a view item's manager with its kept
// properties (kept per view item manager name).
using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Client
{
    public abstract class ViewItemManager
    {
        private static readonly Dictionary<string, Dictionary<string, string>> _kept = new Dictionary<string, Dictionary<string, string>>();
        private readonly string _name;
        private readonly Dictionary<string, string> _properties = new Dictionary<string, string>();

        protected ViewItemManager(string name)
        {
            _name = name;
            lock (_kept)
            {
                if (_kept.TryGetValue(name, out var kept))
                    _properties = new Dictionary<string, string>(kept);
            }
        }

        public string GetProperty(string key)
        {
            return _properties.TryGetValue(key, out var value) ? value : null;
        }

        public void SetProperty(string key, string value)
        {
            _properties[key] = value;
        }

        public void SaveProperties()
        {
            lock (_kept) { _kept[_name] = new Dictionary<string, string>(_properties); }
        }

        public virtual void PropertiesLoaded()
        {
        }

        public virtual ViewItemWpfUserControl GenerateViewItemWpfUserControl() => null;

        /// <summary>The view item's address, which the host sets.</summary>
        public FQID FQID { get; set; }

        /// <summary>Raised by the host when the view item's properties change outside its controls.</summary>
        public event EventHandler PropertyChangedEvent;

        public virtual ViewItemUserControl GenerateViewItemUserControl() => null;

        public virtual PropertiesUserControl GeneratePropertiesUserControl() => null;

        public virtual PropertiesWpfUserControl GeneratePropertiesWpfUserControl() => null;
    }
}
