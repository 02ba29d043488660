// Stand-in for the host SDK (VideoOS.Platform.Admin): a tab that the Management Client adds to the
// page of every item of AssociatedKind for which IsVisible is true.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace VideoOS.Platform.Admin
{
    public abstract class TabPlugin
    {
        public abstract Guid Id { get; }
        public abstract string Name { get; }
        public abstract Guid AssociatedKind { get; }
        public virtual Image Icon => null;

        public abstract TabUserControl GenerateUserControl(Item associatedItem);

        public virtual bool IsVisible(Item associatedItem)
        {
            return true;
        }

        public virtual Dictionary<string, string> GetConfigurationReportProperties(Item item)
        {
            return new Dictionary<string, string>();
        }

        public virtual void Close()
        {
        }
    }
}
