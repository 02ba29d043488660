// Stand-in for the host SDK (VideoOS.Platform.Client): a view item's manager with its kept
// properties (kept per view item, by the FQID that the host sets).
using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Client
{
    public abstract class ViewItemManager
    {
        private static readonly Dictionary<Guid, Dictionary<string, string>> _kept = new Dictionary<Guid, Dictionary<string, string>>();
        private Dictionary<string, string> _properties = new Dictionary<string, string>();
        private FQID _fqid;

        protected ViewItemManager(string name)
        {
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
            lock (_kept) { _kept[FQID.ObjectId] = new Dictionary<string, string>(_properties); }
        }

        public virtual void PropertiesLoaded()
        {
        }

        public virtual ViewItemWpfUserControl GenerateViewItemWpfUserControl() => null;

        /// <summary>The view item's address, which the host sets; its kept properties are loaded with it.</summary>
        public FQID FQID
        {
            get => _fqid;
            set
            {
                _fqid = value;
                lock (_kept)
                {
                    _properties = _kept.TryGetValue(value.ObjectId, out var kept) ? new Dictionary<string, string>(kept) : new Dictionary<string, string>();
                }
            }
        }

        /// <summary>Raised by the host when the view item's properties change outside its controls.</summary>
        public event EventHandler PropertyChangedEvent;

        public virtual ViewItemUserControl GenerateViewItemUserControl() => null;

        public virtual PropertiesUserControl GeneratePropertiesUserControl() => null;

        public virtual PropertiesWpfUserControl GeneratePropertiesWpfUserControl() => null;
    }
}
