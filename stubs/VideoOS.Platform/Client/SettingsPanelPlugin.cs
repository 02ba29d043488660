// Stand-in for the host SDK's settings panel plug-in: a page of the client's settings window.
// Its properties are kept per plug-in id in this process: SaveProperties stores them and
// LoadProperties reads them back, for this user (true) or for all users (false).
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace VideoOS.Platform.Client
{
    public abstract class SettingsPanelPlugin
    {
        private static readonly Dictionary<string, Dictionary<string, string>> Stored = new Dictionary<string, Dictionary<string, string>>();
        private Dictionary<string, string> properties = new Dictionary<string, string>();

        public abstract Guid Id { get; }

        public abstract string Title { get; }

        public abstract void Init();

        public abstract void Close();

        public abstract UserControl GenerateUserControl();

        public abstract void CloseUserControl();

        public abstract bool TrySaveChanges(out string errorMessage);

        protected void LoadProperties(bool userPrivate)
        {
            lock (Stored)
            {
                properties = Stored.TryGetValue(Id.ToString() + userPrivate, out Dictionary<string, string> stored)
                    ? new Dictionary<string, string>(stored)
                    : new Dictionary<string, string>();
            }
        }

        protected void SaveProperties(bool userPrivate)
        {
            lock (Stored)
            {
                Stored[Id.ToString() + userPrivate] = new Dictionary<string, string>(properties);
            }
        }

        /// <summary>
        /// An unknown key gives null.
        /// </summary>
        protected string GetProperty(string key) => properties.TryGetValue(key, out string value) ? value : null;

        protected void SetProperty(string key, string value) => properties[key] = value;
    }
}
