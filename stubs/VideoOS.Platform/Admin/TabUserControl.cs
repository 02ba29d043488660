// Stand-in for the host SDK (VideoOS.Platform.Admin): the control of an item's tab. The host calls
// Init after creating it and ValidateAndSave when the user saves; ConfigurationChangedByUser tells
// the host that the tab has unsaved changes.
using System;
using System.Windows.Forms;

namespace VideoOS.Platform.Admin
{
    public class TabUserControl : UserControl
    {
        public event EventHandler ConfigurationChangedByUser;

        public virtual void Init()
        {
        }

        public virtual bool ValidateAndSave()
        {
            return true;
        }

        protected void FireConfigurationChanged()
        {
            ConfigurationChangedByUser?.Invoke(this, EventArgs.Empty);
        }
    }
}
